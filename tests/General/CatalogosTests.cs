/*
 * Read and write tests of the general catalogs, SRI catalogs, geographic divisions, payment
 * methods and menu, run against the shared database of the BaseDatos collection fixture. Most
 * reads rely on the counts and codes of the seeded data, so a change to that data changes these
 * expected numbers. Rows the tests insert stay in the shared database. Each test's counts
 * therefore assume no other test writes to the same group.
 */
using System.Collections.Generic;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.General
{
    /// <summary>General, business and SRI catalogs, geography, payment methods and the menu on INIT.bak's data.</summary>
    [Collection("BaseDatos")]
    public class CatalogosTests
    {
        /// <summary>
        /// xUnit hands in the single collection fixture. Checking creada first makes every test
        /// fail at once when the database could not be built.
        /// </summary>
        public CatalogosTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        [Fact]
        public void catalogo_general_por_grupo_filtro_y_nemonico()
        {
            var catalogo = new CatalogoControlador();
            Assert.Contains(catalogo.listarPorCodigoGrupoCatalogo("TIPIDE"), a => a.nemonico == "RUC" && a.codigo == "04");
            // LIKE ignores case, as the Spanish server's collation does.
            Assert.Single(catalogo.listarPorCodigoGrupoCatalogoPorFiltro("TIPIDE", "pasaporte"));
            // A null filter applies no filtering and returns the whole group.
            Assert.Equal(2, catalogo.listarPorCodigoGrupoCatalogoPorFiltro("AMBCE", null).Count);
            // The same nemonico under two groups: the group decides.
            Assert.Equal("EMISIÓN NORMAL", catalogo.obtenerPorCodigoGrupoPorCodigoCatalogo("TIPEMI", "NOR").nombre);
            Assert.Equal("NORMAL", catalogo.obtenerPorCodigoGrupoPorCodigoCatalogo("TIPCON", "NOR").nombre);
            Assert.Null(catalogo.obtenerPorCodigoGrupoPorCodigoCatalogo("TIPIDE", "NOEXISTE"));

            // The result must come back sorted by nombre in ordinal order. It must hold only
            // children of the requested groups, with each parent loaded.
            List<gen_catalogo_general> lista = catalogo.listarPorListaCodigosGrupo(new List<string> { "EST", "AMBCE" });
            Assert.Equal(9, lista.Count);
            Assert.Equal(lista.Select(a => a.nombre).OrderBy(a => a, System.StringComparer.Ordinal), lista.Select(a => a.nombre));
            Assert.All(lista, a => Assert.Contains(a.gen_catalogo_general_padre_up.nemonico, new[] { "EST", "AMBCE" }));
        }

        [Fact]
        public void catalogo_general_nuevo_y_masivo()
        {
            var catalogo = new CatalogoControlador();
            var padre = catalogo.obtenerPorCodigoGrupoPorCodigoCatalogo("TIPIDE", "RUC").gen_catalogo_general_padre_up;
            // The parent comes from an existing RUC row, so the new row joins the TIPIDE group.
            var nuevo = new gen_catalogo_general { fecha_crea = System.DateTime.Now, fecha_actualiza = System.DateTime.Now, id_padre_catalogo_general = padre.id_catalogo_general, nemonico = "PRB", codigo = "99", nombre = "PRUEBA" };
            Assert.True(catalogo.persistir(nuevo), catalogo.mensaje);
            // persistir inserts a row whose id is 0 and writes the generated key back. The second
            // call, with the id set, updates that same row.
            Assert.NotEqual(0, nuevo.id_catalogo_general);
            nuevo.nombre = "PRUEBA EDITADA";
            Assert.True(catalogo.persistir(nuevo));
            // A fresh controller reads from the database rather than from the instance that saved
            // the row.
            Assert.Equal("PRUEBA EDITADA", new CatalogoControlador().obtenerPorId(nuevo.id_catalogo_general).nombre);

            var masivo = new CatalogoControlador();
            Assert.True(masivo.persistirMasivamente(new List<gen_catalogo_general> {
                new gen_catalogo_general { fecha_crea = System.DateTime.Now, fecha_actualiza = System.DateTime.Now, id_padre_catalogo_general = padre.id_catalogo_general, nemonico = "PRB2", nombre = "PRUEBA 2" },
                new gen_catalogo_general { fecha_crea = System.DateTime.Now, fecha_actualiza = System.DateTime.Now, id_padre_catalogo_general = padre.id_catalogo_general, nemonico = "PRB3", nombre = "PRUEBA 3" } }));
            // There are three matches: "PRUEBA EDITADA", "PRUEBA 2" and "PRUEBA 3" all contain
            // "prueba " with its trailing space.
            Assert.Equal(3, new CatalogoControlador().listarPorCodigoGrupoCatalogoPorFiltro("TIPIDE", "prueba ").Count);
            // A row that breaks the schema is reported, not thrown.
            Assert.False(masivo.persistir(new gen_catalogo_general { id_padre_catalogo_general = -5 }));
            // The same controller, reused after a bulk save, still reports the failure in mensaje.
            Assert.False(string.IsNullOrEmpty(masivo.mensaje));
        }

        [Fact]
        public void geografia_pais_provincia_ciudad()
        {
            var division = new DivisionGeograficaControlador();
            var pais = division.listarPorIdPadrePorFiltro(null, "ecua").Single();
            // Parent id 0 reaches the same top level that the list reaches with null, and both
            // calls return the very same object.
            Assert.Same(pais, division.obtenerPorIdPadrePorNemonico(0, pais.nemonico));
            var provincias = division.listarPorIdPadrePorFiltro(pais.id_division_geografica, null);
            Assert.Equal(24, provincias.Count);
            var pichincha = division.obtenerPorNombrePorIdPadre("PICHINCHA", pais.id_division_geografica);
            var ciudad = division.listarPorIdPadrePorFiltro(pichincha.id_division_geografica, "quito").Single();
            // The chain runs city to province to country, so Quito's grandparent is the country
            // found first.
            Assert.Equal(pais.id_division_geografica, ciudad.gen_division_geografica_padre.gen_division_geografica_padre.id_division_geografica);
            Assert.Null(division.obtenerPorId(-1));
        }

        [Fact]
        public void catalogo_sri_por_pais_y_formas_de_pago()
        {
            long idPais = new DivisionGeograficaControlador().listarPorIdPadrePorFiltro(null, "ECUADOR").Single().id_division_geografica;
            var sri = new CatalogoSriControlador().listarPorListaCodigosGrupoPorIdPais(new List<string> { "PRCIVA" }, idPais);
            Assert.Contains(sri, a => a.codigo == "4" && a.gen_catalogo_sri_up.nemonico == "PRCIVA");
            // An id 1000 above Ecuador's is taken to match no country, so nothing is listed.
            Assert.Empty(new CatalogoSriControlador().listarPorListaCodigosGrupoPorIdPais(new List<string> { "PRCIVA" }, idPais + 1000));

            var formaPago = new FormaPagoControlador();
            var raices = formaPago.listarPorIdPadre(null);
            Assert.NotEmpty(raices);
            // The roots plus their direct children account for every payment method, so the tree
            // has no third level.
            Assert.Equal(formaPago.listarTodo().Count, raices.Count + raices.Sum(a => formaPago.listarPorIdPadre(a.id_forma_pago).Count));
        }

        [Fact]
        public void menu_ordenado_sin_raiz()
        {
            var menu = new MenuControlador().listarTodo();
            // No entry has level 0, so the root node is left out.
            Assert.All(menu, a => Assert.True(a.nivel > 0));
            // Entries are ordered by orden, with ties broken by izquierda.
            Assert.Equal(menu.OrderBy(a => a.orden).ThenBy(a => a.izquierda).Select(a => a.id_menu), menu.Select(a => a.id_menu));
            Assert.Contains(menu, a => a.accion == "General.FrmEmpresa");
            Assert.Contains(menu, a => a.accion != null && a.accion.StartsWith("General.FrmVisorReporte"));
        }
    }
}
