using System;
using System.Windows.Forms;

namespace Vista.General
{
    /// <summary>
    /// Layout and choice shared by the pickers FrmCatalogo and FrmDivisionGeografica: a filter, the
    /// list that listar fills and Seleccionar. On OK, ID_SELECCIONADO holds the chosen row's ID.
    /// </summary>
    public partial class FrmSelector : Form
    {
        public string ORIGEN { get; set; }
        public string ID_SELECCIONADO { get; set; }

        public FrmSelector()
        {
            InitializeComponent();
        }

        protected virtual void listar(object sender, EventArgs e)
        {
        }

        protected void btnSeleccionar_Click(object sender, EventArgs e)
        {
            if (dgvLista.CurrentRow != null)
            {
                ID_SELECCIONADO = dgvLista.CurrentRow.Cells["ID"].Value.ToString();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
