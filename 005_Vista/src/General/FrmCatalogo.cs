using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vista.General
{
    /// <summary>
    /// Picker over the catalog entries the caller hands in, filtered by code or name. On OK,
    /// ID_SELECICONADO holds the chosen id_catalogo_general.
    /// </summary>
    public partial class FrmCatalogo : Form
    {
        public string ORIGEN { get; set; }
        public string CODIGO_GRUPO_CATALOGO { get; set; }
        public List<gen_catalogo_general> listaCatalogoGeneral { get; set; }
        public string ID_SELECICONADO { get; set; }

        public FrmCatalogo()
        {
            InitializeComponent();
        }

        private void listar(object sender, EventArgs e)
        {
            string filtro = txtFiltro.Text.ToUpper();
            dgvLista.DataSource = listaCatalogoGeneral.Where(a => (a.codigo ?? string.Empty).ToUpper().Contains(filtro) || (a.nombre ?? string.Empty).ToUpper().Contains(filtro)).Select(a => new { ID = a.id_catalogo_general, CÓDIGO = a.codigo, NOMBRE = a.nombre }).ToList();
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
