/*
 * Lists the SRI catalog entries of one country whose parent group's nemonico appears in the given
 * list of group codes.
 */
using Modelo;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class CatalogoSriControlador
    {
        public string mensaje { get; set; }
        INIT init = new INIT();


        public CatalogoSriControlador()
        {

        }

        public List<gen_catalogo_sri> listarPorListaCodigosGrupoPorIdPais(List<string> listaCodigoGrupo, long idPais)
        {
            // The country is matched against id_division_geografica. An empty code list returns no
            // rows.
            return init.gen_catalogo_sri.Include("gen_catalogo_sri_up").Where(
                a => listaCodigoGrupo.Contains(a.gen_catalogo_sri_up.nemonico)
                && a.id_division_geografica.Value.Equals(idPais)).ToList();
        }


    }
}
