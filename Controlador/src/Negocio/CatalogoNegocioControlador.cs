/*
 * Reads and writes rows of gen_catalogo_negocio, a catalog in which each entry points to a parent
 * group row through id_padre_catalogo_negocio (navigable as gen_catalogo_negocio_up), and a
 * group's nemonico serves as its code. Each controller instance keeps one INIT context for all of
 * its calls. Because of this, an entity loaded by obtenerPorIdPorIdEMpresa stays tracked, and a
 * later persistir call on the same instance saves its edits. Errors in persistir are reported
 * through mensaje and the returned flag rather than thrown.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Controlador.Negocio
{
    public class CatalogoNegocioControlador
    {
        /// <summary>
        /// Starts as an empty entity from the constructor and is replaced by each
        /// obtenerPorIdPorIdEMpresa call, so it holds the last lookup result, or null.
        /// </summary>
        public gen_catalogo_negocio genCatalogoNegocio;
        public string mensaje { get; set; }
        INIT init = new INIT();


        public CatalogoNegocioControlador()
        {
            genCatalogoNegocio = new gen_catalogo_negocio();
        }


        /// <summary>
        /// Returns true when SaveChanges succeeds; on any exception it stores the exception message
        /// in mensaje and returns false.
        /// </summary>
        public bool persistir(gen_catalogo_negocio genCatalogoNegocio)
        {
            bool guardo;
            try
            {
                if (genCatalogoNegocio != null)
                {
                    // Only an entity whose key is still 0 is added as new. Any other entity is
                    // expected to be tracked by this same context already, so SaveChanges writes
                    // its edited fields. When the argument is null, SaveChanges still runs and
                    // flushes whatever changes the context is already holding.
                    if (genCatalogoNegocio.id_catalogo_negocio.Equals(0))
                    {
                        init.gen_catalogo_negocio.Add(genCatalogoNegocio);
                    }
                }
                init.SaveChanges();
                guardo = true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                guardo = false;
            }
            return guardo;
        }

        public gen_catalogo_negocio obtenerPorIdPorIdEMpresa(int id, int idEmpresa)
        {
            // Yields null when no row matches all three conditions: not deleted, the given id, and
            // the given company.
            genCatalogoNegocio = init.gen_catalogo_negocio.Where(a => a.borrado.Equals(false) && a.id_catalogo_negocio.Equals(id) && a.id_empresa == idEmpresa).FirstOrDefault();
            return genCatalogoNegocio;
        }

        public List<gen_catalogo_negocio> listarPorListaCodigosGrupoPorIdEmpresa(List<String> listaCodigoGrupo, int idEmpresa)
        {
            // Keeps the entries whose parent group's nemonico is in the list; for example,
            // {"MARCA","UM"} returns the company's brand and unit entries together.
            return init.gen_catalogo_negocio.Include("gen_catalogo_negocio_up").Where(a => listaCodigoGrupo.Contains(a.gen_catalogo_negocio_up.nemonico) && a.id_empresa.Value.Equals(idEmpresa)).ToList();
        }


        public List<gen_catalogo_negocio> listarPorCodigosGrupoPorIdEmpresaPorFiltro(String CodigoGrupo, int idEmpresa, string filtro)
        {
            // An empty or null filtro drops the text condition. Otherwise both nemonico and nombre
            // must contain it; for example, "UN" matches nemonico "UND" with nombre "UNIDAD".
            return init.gen_catalogo_negocio.Include("gen_catalogo_negocio_up")
                .Where(a => a.gen_catalogo_negocio_up.nemonico.Equals(CodigoGrupo)
                    && a.id_empresa == idEmpresa
                    && (string.IsNullOrEmpty(filtro) ? true : a.nemonico.Contains(filtro) && a.nombre.Contains(filtro))
                ).ToList();
        }

        /// <summary>
        /// Seeds three default child entries for a company, one under each root group MARCA, UM and
        /// TIPPRC. Each NOT EXISTS guard skips a child the company already has, so repeat calls add
        /// nothing. If a root group is missing, its SELECT produces no row.
        /// </summary>
        public void crearPorIdEmpresa(int idEMpresa)
        {
            StringBuilder consulta = new StringBuilder();

            consulta.Append(" INSERT INTO gen_catalogo_negocio(usuario_crea, usuario_actualiza, fecha_crea, fecha_actualiza, borrado, id_empresa, id_padre_catalogo_negocio, nemonico, codigo, nombre, descripcion, valor, valor_alterno)");
            // A root group is a row with no parent that has the given nemonico.
            consulta.Append(" SELECT '', '', GETDATE(), GETDATE(), 0, " + idEMpresa.ToString() + ", g.id_catalogo_negocio, 'GNRC', '', 'GENERICO', '', '', '' FROM gen_catalogo_negocio g WHERE g.id_padre_catalogo_negocio IS NULL AND g.nemonico = 'MARCA'");
            consulta.Append(" AND NOT EXISTS(SELECT '' FROM gen_catalogo_negocio c WHERE c.id_padre_catalogo_negocio = g.id_catalogo_negocio AND c.nemonico = 'GNRC' AND c.id_empresa = " + idEMpresa.ToString() + ")");

            // UNION ALL joins the three SELECTs so that one INSERT statement feeds all the rows.
            consulta.Append(" UNION ALL");
            consulta.Append(" SELECT '', '', GETDATE(), GETDATE(), 0, " + idEMpresa.ToString() + ", g.id_catalogo_negocio, 'UND', '', 'UNIDAD', '', '', '' FROM gen_catalogo_negocio g WHERE g.id_padre_catalogo_negocio IS NULL AND g.nemonico = 'UM'");
            consulta.Append(" AND NOT EXISTS(SELECT '' FROM gen_catalogo_negocio c WHERE c.id_padre_catalogo_negocio = g.id_catalogo_negocio AND c.nemonico = 'UND' AND c.id_empresa = " + idEMpresa.ToString() + ")");

            consulta.Append(" UNION ALL");
            consulta.Append(" SELECT '', '', GETDATE(), GETDATE(), 0, " + idEMpresa.ToString() + ", g.id_catalogo_negocio, 'PVP', '', 'PRECIO DE VENTA AL PÚBLICO', '', '', '' FROM gen_catalogo_negocio g WHERE g.id_padre_catalogo_negocio IS NULL AND g.nemonico = 'TIPPRC'");
            consulta.Append(" AND NOT EXISTS(SELECT '' FROM gen_catalogo_negocio c WHERE c.id_padre_catalogo_negocio = g.id_catalogo_negocio AND c.nemonico = 'PVP' AND c.id_empresa = " + idEMpresa.ToString() + ")");

            // Ends the batch with a one-row result set.
            consulta.Append("; SELECT 'OK' mensaje");

            AccesoDatos accesoDatos = new AccesoDatos();
            accesoDatos.ejecutarQry(consulta.ToString());
        }
    }
}
