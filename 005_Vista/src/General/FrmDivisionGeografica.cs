using Controlador.General;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    /// <summary>
    /// Picker over the geographic divisions under idPadre (null: the countries), filtered by
    /// code or name. On OK, ID_SELECICONADO holds the chosen id_division_geografica.
    /// </summary>
    public partial class FrmDivisionGeografica : Form
    {
        public string ORIGEN { get; set; }
        public long? idPadre { get; set; }
        public string ID_SELECICONADO { get; set; }

        public FrmDivisionGeografica()
        {
            InitializeComponent();
        }

        private void listar(object sender, EventArgs e)
        {
            DivisionGeograficaControlador dgc = new DivisionGeograficaControlador();
            dgvLista.DataSource = dgc.listarPorIdPadrePorFiltro(idPadre, txtFiltro.Text).Select(a => new { ID = a.id_division_geografica, CÓDIGO = a.codigo, NOMBRE = a.nombre }).ToList();
            dgvLista.Columns["ID"].Visible = false;
        }

        private void btnSeleccionar_Click(object sender, EventArgs e)
        {
            if (dgvLista.CurrentRow != null)
            {
                ID_SELECICONADO = dgvLista.CurrentRow.Cells["ID"].Value.ToString();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
