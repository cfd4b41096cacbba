using System.Windows.Forms;

namespace Vista.General
{
    /// <summary>
    /// Shows the technical-support contact that the ribbon's support button names.
    /// </summary>
    public partial class FrmInformacionSoporteTecnico : Form
    {
        public FrmInformacionSoporteTecnico()
        {
            InitializeComponent();
        }
    }
}
