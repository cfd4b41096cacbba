using Controlador.General;
using System;
using System.Linq;

namespace Vista.General
{
    /// <summary>
    /// Picker over the geographic divisions under idPadre (null: the countries), filtered by
    /// code or name. On OK, ID_SELECCIONADO holds the chosen id_division_geografica.
    /// </summary>
    public class FrmDivisionGeografica : FrmSelector
    {
        public long? idPadre { get; set; }

        public FrmDivisionGeografica()
        {
            Text = "División geográfica";
        }

        protected override void listar(object sender, EventArgs e)
        {
            DivisionGeograficaControlador dgc = new DivisionGeograficaControlador();
            dgvLista.DataSource = dgc.listarPorIdPadrePorFiltro(idPadre, txtFiltro.Text).Select(a => new { ID = a.id_division_geografica, CÓDIGO = a.codigo, NOMBRE = a.nombre }).ToList();
            dgvLista.Columns["ID"].Visible = false;
        }
    }
}
