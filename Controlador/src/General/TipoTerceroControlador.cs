/*
 * Handles the link between a company's third party and a third-party type in the catalogue. The
 * instance's context loads and saves one working entity, genTipoTercero.
 */
using System;
using System.Linq;
using Modelo;

namespace Controlador.General
{
    public class TipoTerceroControlador
    {
        public gen_tipo_tercero genTipoTercero; //inicialización de objetos de modelo para index
        public string mensaje { get; set; }

        INIT dbContext = new INIT();
        public TipoTerceroControlador() // constructor vacio
        {
            genTipoTercero = new gen_tipo_tercero();
        }

        //Operaciones propias de la clase
        #region CUD
        public bool persistir()
        {
            bool guardado;
            try
            {
                if (genTipoTercero != null)
                {
                    // A new link is added only when its key is 0; other entities are saved through
                    // the tracked context.
                    if (genTipoTercero.id_tipo_tercero_tercero.Equals(0))
                    {
                        dbContext.gen_tipo_tercero.Add(genTipoTercero);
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
        public gen_tipo_tercero obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(int idEmpresa, int idTercero, string codigoTipoTercero)
        {
            // The match uses the company, the third party and the type's nemonico. When nothing
            // matches, genTipoTercero becomes null, and persistir then saves only changes already
            // tracked.
            genTipoTercero = dbContext.gen_tipo_tercero.FirstOrDefault(a => a.gen_empresa_tercero.id_empresa.Equals(idEmpresa)
                && a.gen_empresa_tercero.id_tercero.Equals(idTercero) && a.gen_catalogo_general_tipo_tercero.nemonico.Equals(codigoTipoTercero));
            return genTipoTercero;
        }
        #endregion
    }
}
