using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vista.General
{
    /// <summary>
    /// Picker over the catalog entries the caller hands in, filtered by code or name. On OK,
    /// ID_SELECCIONADO holds the chosen id_catalogo_general.
    /// </summary>
    public class FrmCatalogo : FrmSelector
    {
        public string CODIGO_GRUPO_CATALOGO { get; set; }
        public List<gen_catalogo_general> listaCatalogoGeneral { get; set; }

        public FrmCatalogo()
        {
            Text = "Catálogo";
        }

        protected override void listar(object sender, EventArgs e)
        {
            string filtro = txtFiltro.Text.ToUpper();
            dgvLista.DataSource = listaCatalogoGeneral.Where(a => (a.codigo ?? string.Empty).ToUpper().Contains(filtro) || (a.nombre ?? string.Empty).ToUpper().Contains(filtro)).Select(a => new { ID = a.id_catalogo_general, CÓDIGO = a.codigo, NOMBRE = a.nombre }).ToList();
            dgvLista.Columns["ID"].Visible = false;
        }
    }
}
