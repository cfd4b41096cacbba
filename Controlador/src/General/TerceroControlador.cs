/*
 * Reads, saves and lists third parties through one Entity Framework context held by the instance.
 * genTercero is the working entity: the lookup methods replace it, and persistir saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Modelo;

namespace Controlador.General
{
    public class TerceroControlador
    {
        public gen_tercero genTercero; //inicialización de objetos de modelo para index
        public string mensaje { get; set; }

        INIT dbContext = new INIT();
        public TerceroControlador() // constructor vacio
        {
            genTercero = new gen_tercero();
        }

        //Operaciones propias de la clase
        #region CUD
        public bool persistir()
        {
            bool guardado;
            try
            {
                if (genTercero != null)
                {
                    if (genTercero.id_tercero.Equals(0))
                    {
                        dbContext.gen_tercero.Add(genTercero);
                    }
                }
                dbContext.SaveChanges();
                guardado = true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                guardado = false;
            }
            return guardado;
        }
        #endregion

        #region obtener
        public gen_tercero obtenerPorId(int id)
        {
            // Soft-deleted rows are skipped. When nothing matches, genTercero becomes null and a
            // later persistir only saves tracked changes.
            genTercero = dbContext.gen_tercero.FirstOrDefault(a => a.borrado == false && a.id_tercero.Equals(id));
            return genTercero;
        }

        public gen_tercero obtenerPorIdentificacion(string identificacion)
        {
            genTercero = dbContext.gen_tercero.FirstOrDefault(a => a.borrado == false && a.numero_identificacion.Equals(identificacion));
            return genTercero;
        }
        #endregion

        #region listar
        /// <summary>
        /// Keeps third parties linked to the company with an active type of the given nemonico. A
        /// null or empty filter keeps all of them; otherwise a substring match on any of
        /// identification, code, names or business names is enough.
        /// </summary>
        public List<gen_tercero> listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(int idEmpresa, string codigoTipoTercero, string filtro)
        {
            return dbContext.gen_tercero.Where(a => a.borrado == false &&
                a.gen_empresa_tercero.Any(b => b.id_empresa.Equals(idEmpresa) && b.id_tercero.Equals(a.id_tercero) &&
                b.gen_tipo_tercero.Any(c => c.borrado == false && c.gen_catalogo_general_tipo_tercero.nemonico.Equals(codigoTipoTercero))) &&
                (string.IsNullOrEmpty(filtro) ? true : a.numero_identificacion.Contains(filtro) || a.codigo.Contains(filtro) || a.nombre.Contains(filtro) ||
                    a.apellido.Contains(filtro) || a.nombre_comercial.Contains(filtro) || a.razon_social.Contains(filtro))).ToList();
        }

        #endregion

        #region verificar
        /// <summary>
        /// Unlike the lookups above, no borrado flag is checked here, so soft-deleted third
        /// parties, links and types still count as matches.
        /// </summary>
        public bool verificarPorNumeroIdentificacionPorIdEmpresaPorCodigoTipoTercero(string numeroIdentificacion, int idEmpresa, string codigoTipoTercero)
        {
            return dbContext.gen_tercero.Any(a => a.numero_identificacion.Equals(numeroIdentificacion) &&
                a.gen_empresa_tercero.Any(b => b.id_empresa.Equals(idEmpresa) &&
                b.gen_tipo_tercero.Any(c => c.gen_catalogo_general_tipo_tercero.nemonico.Equals(codigoTipoTercero))));
        }
        #endregion

        public List<gen_tercero> listarPorFechaNacimientoActualPorIdEmpresa(int idEmpresa)
        {
            StringBuilder qry = new StringBuilder();
            qry.Append(" SELECT p.*");
            qry.Append(" FROM gen_tercero p");
            // Compares the birth date's day and month with today's, with no date built from text
            // (a 29 February in a year without one would fail the whole query).
            qry.Append(" WHERE DAY(p.fecha_nacimiento) = DAY(GETDATE())");
            qry.Append(" AND MONTH(p.fecha_nacimiento) = MONTH(GETDATE())");
            // idEmpresa is an int, so concatenating it puts only digits in the SQL.
            qry.Append(" AND EXISTS(SELECT '' FROM gen_empresa_tercero e WHERE e.id_tercero = p.id_tercero AND e.id_empresa = " + idEmpresa.ToString() + ")");
            // Only people with at least one non-empty email address are returned.
            qry.Append(" AND(ISNULL(p.email, '') <> '' OR ISNULL(p.email_alterno, '') <> '')");

            // Rows read with Database.SqlQuery are not tracked by the context, so changes to them
            // are not saved by SaveChanges.
            return dbContext.Database.SqlQuery<gen_tercero>(qry.ToString()).ToList();
        }
    }
}
