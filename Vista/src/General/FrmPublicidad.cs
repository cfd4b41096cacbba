using Dto.General;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    /// <summary>
    /// Shows the promotion page FormBase puts in ConstantesGlobales.LISTA_PUBLICIDAD (the HTML is
    /// in Valor).
    /// </summary>
    public partial class FrmPublicidad : Form
    {
        public FrmPublicidad()
        {
            InitializeComponent();
        }

        private void FrmPublicidad_Load(object sender, EventArgs e)
        {
            GenericoDto publicidad = ConstantesGlobales.LISTA_PUBLICIDAD.LastOrDefault();
            if (publicidad != null)
            {
                wbPublicidad.DocumentText = publicidad.Valor;
            }
        }
    }
}
