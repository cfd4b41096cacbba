/*
 * Tests the per-company setup against the shared database. It covers business catalogs copied for
 * a company, transaction types looked up by id and code, and generating the company's transaction
 * types with their system and SRI sequences. It then checks the numbers those sequences hand out.
 * Generation is called more than once on purpose, and the assertions show the repeat adds nothing.
 * Each test gets its company from Datos.empresa(), and the sequence counts assume no other test
 * takes numbers from the same sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.General
{
    /// <summary>Per-company setup: business catalogs, transaction types, system and SRI sequences.</summary>
    [Collection("BaseDatos")]
    public class ConfiguracionEmpresaTests
    {
        /// <summary>
        /// These are the groups whose rows crearPorIdEmpresa copies for a company, each with one
        /// default entry.
        /// </summary>
        static readonly List<string> GRUPOS = new List<string> { "MARCA", "UM", "TIPPRC" };

        public ConfiguracionEmpresaTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        [Fact]
        public void catalogo_de_negocio_por_empresa()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            // Creation is called twice, yet below there is still one row per group, so it skips
            // what the company already has.
            new CatalogoNegocioControlador().crearPorIdEmpresa(idEmpresa);
            new CatalogoNegocioControlador().crearPorIdEmpresa(idEmpresa);
            var creados = new CatalogoNegocioControlador().listarPorListaCodigosGrupoPorIdEmpresa(GRUPOS, idEmpresa);
            Assert.Equal(new[] { "MARCA:GNRC", "TIPPRC:PVP", "UM:UND" }, creados.Select(a => a.gen_catalogo_negocio_up.nemonico + ":" + a.nemonico).OrderBy(a => a));
            Assert.Empty(new CatalogoNegocioControlador().listarPorListaCodigosGrupoPorIdEmpresa(new List<string> { "UM" }, -1));

            var controlador = new CatalogoNegocioControlador();
            // The parent is taken from the default brand row, so ACME joins this company's MARCA
            // group.
            var marca = new gen_catalogo_negocio { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = idEmpresa, id_padre_catalogo_negocio = creados.Single(a => a.nemonico == "GNRC").id_padre_catalogo_negocio, nemonico = "ACME", codigo = "ACME", nombre = "ACME Andina" };
            Assert.True(controlador.persistir(marca), controlador.mensaje);
            // The same controller returns the very object it saved, not a copy.
            Assert.Same(marca, controlador.obtenerPorIdPorIdEMpresa(marca.id_catalogo_negocio, idEmpresa));
            marca.descripcion = "Marca propia";
            Assert.True(controlador.persistir(marca), controlador.mensaje);
            Assert.Equal("Marca propia", new CatalogoNegocioControlador().obtenerPorIdPorIdEMpresa(marca.id_catalogo_negocio, idEmpresa).descripcion);
            // Another company's id finds nothing, because rows are scoped to their company.
            Assert.Null(new CatalogoNegocioControlador().obtenerPorIdPorIdEMpresa(marca.id_catalogo_negocio, 1));

            // There are two brands: the default GNRC and ACME.
            Assert.Equal(2, new CatalogoNegocioControlador().listarPorCodigosGrupoPorIdEmpresaPorFiltro("MARCA", idEmpresa, null).Count);
            Assert.Equal("ACME", new CatalogoNegocioControlador().listarPorCodigosGrupoPorIdEmpresaPorFiltro("MARCA", idEmpresa, "acme").Single().nemonico);
            // The filter stays within its group: ACME is a brand, not a unit, so UM finds nothing.
            Assert.Empty(new CatalogoNegocioControlador().listarPorCodigosGrupoPorIdEmpresaPorFiltro("UM", idEmpresa, "acme"));
        }

        [Fact]
        public void tipos_de_transaccion_por_id_y_codigo()
        {
            gen_tipo_transaccion factura = new TipoTransaccionControlador().obtenerPorCodigo("200");
            Assert.Equal("FACTURA", factura.nombre);
            Assert.Equal("200", new TipoTransaccionControlador().obtenerPorId(factura.id_tipo_transaccion).codigo);
            Assert.Equal("GUÍA DE REMISIÓN", new TipoTransaccionControlador().obtenerPorCodigo("204").nombre);
            // An unknown code or id gives null rather than an exception.
            Assert.Null(new TipoTransaccionControlador().obtenerPorCodigo("999"));
            Assert.Null(new TipoTransaccionControlador().obtenerPorId(-1));
        }

        [Fact]
        public void tipos_de_transaccion_y_secuencias_de_la_empresa_una_sola_vez()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            var punto = new PuntoEmisionControlador();
            gen_punto_emision caja1 = punto.obtenerPorIdEmpresa(idEmpresa);
            // This adds a second live emission point in the same establishment as the first.
            punto.genPuntoEmision = new gen_punto_emision { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_establecimiento = caja1.id_establecimiento, nemonico = "CAJA2", nombre = "CAJA 2", codigo_sri = "002" };
            Assert.True(punto.persistir(), punto.mensaje);
            long idCaja2 = punto.genPuntoEmision.id_punto_emision;
            // A deleted emission point gets no SRI sequence.
            punto.genPuntoEmision = new gen_punto_emision { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_establecimiento = caja1.id_establecimiento, nemonico = "CAJA3", nombre = "CAJA 3", codigo_sri = "003", borrado = true };
            Assert.True(punto.persistir(), punto.mensaje);

            string usuario = Dto.General.ConstantesGlobales.USUARIO_AUTENTICADO;
            // The name contains an apostrophe. It is restored in finally because the value is
            // static and shared by all tests.
            Dto.General.ConstantesGlobales.USUARIO_AUTENTICADO = "d'Alembert";
            try
            {
                // Each generator runs twice, and the counts below prove the second run adds
                // nothing.
                for (int vez = 0; vez < 2; vez++)
                {
                    Assert.True(new TipoTransaccionEmpresaControlador().generarPorIdEmpresa(idEmpresa));
                    Assert.True(new SecuenciaSistemaControlador().generarPorIdEmpresa(idEmpresa));
                    Assert.True(new SecuenciaSRIControlador().generarPorIdEmpresa(idEmpresa));
                }
            }
            finally
            {
                Dto.General.ConstantesGlobales.USUARIO_AUTENTICADO = usuario;
            }
            gen_empresa empresa = new EmpresaControlador().obtenerPorId(idEmpresa);
            var porTipo = empresa.gen_tipo_transaccion_empresa.ToList();
            // There are eight transaction types, each present once even after two runs.
            Assert.Equal(8, porTipo.Count);
            Assert.Equal(8, porTipo.Select(a => a.id_tipo_transaccion).Distinct().Count());
            // The user name goes into the SQL text with its quote doubled.
            Assert.All(porTipo, a => Assert.Equal("d'Alembert", a.usuario_crea));
            // Each type has one system sequence, ten digits long, whose prefix is the type's own
            // code.
            Assert.All(porTipo, a => Assert.Equal(10, a.gen_secuencia_sistema.Single().longitud_numero));
            Assert.Equal(porTipo.Select(a => a.gen_tipo_transaccion.codigo).OrderBy(a => a), porTipo.Select(a => a.gen_secuencia_sistema.Single().prefijo_numero).OrderBy(a => a));
            // SRI sequences: one per electronic inventory type (200, 202, 204, 111) and live emission point.
            var sri = porTipo.SelectMany(a => a.gen_secuencia_sri).ToList();
            // Four electronic types times two live points, CAJA1 and CAJA2, gives 8. CAJA3 is left
            // out because it is deleted.
            Assert.Equal(8, sri.Count);
            Assert.Equal(new[] { "111", "200", "202", "204" }, sri.Select(a => a.gen_tipo_transaccion_empresa.gen_tipo_transaccion.codigo).Distinct().OrderBy(a => a));
            Assert.Equal(new[] { caja1.id_punto_emision, idCaja2 }, sri.Select(a => a.id_punto_emision).Distinct().OrderBy(a => a));
        }

        [Fact]
        public void proximo_numero_de_documento_avanza_con_su_formato()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            // Generation runs here as well, so this test does not rely on another test having run
            // first. A repeat run adds nothing.
            new TipoTransaccionEmpresaControlador().generarPorIdEmpresa(idEmpresa);
            new SecuenciaSistemaControlador().generarPorIdEmpresa(idEmpresa);
            new SecuenciaSRIControlador().generarPorIdEmpresa(idEmpresa);
            int factura = new TipoTransaccionControlador().obtenerPorCodigo("200").id_tipo_transaccion;
            int notaVenta = new TipoTransaccionControlador().obtenerPorCodigo("201").id_tipo_transaccion;
            long idPunto = new PuntoEmisionControlador().obtenerPorIdEmpresa(idEmpresa).id_punto_emision;

            var sistema = new SecuenciaSistemaControlador();
            // System numbers are zero-padded to the sequence's ten digits and advance by one on
            // each call.
            Assert.Equal("0000000001", sistema.generarProximoNumeroDocumento(idEmpresa, factura));
            Assert.Equal("0000000002", sistema.generarProximoNumeroDocumento(idEmpresa, factura));
            // A new controller continues the count, so the counter is kept in the database, not in
            // the instance.
            Assert.Equal("0000000003", new SecuenciaSistemaControlador().generarProximoNumeroDocumento(idEmpresa, factura));
            // Each type has its own counter, so the first sales note is 1 although invoices are
            // already at 3.
            Assert.Equal("0000000001", new SecuenciaSistemaControlador().generarProximoNumeroDocumento(idEmpresa, notaVenta));
            // An unknown company yields an empty string, not an error.
            Assert.Equal("", new SecuenciaSistemaControlador().generarProximoNumeroDocumento(-1, factura));

            var secuenciaSri = new SecuenciaSRIControlador();
            // SRI numbers have nine digits and are counted per type and emission point.
            Assert.Equal("000000001", secuenciaSri.generarProximoNumeroDocumento(idEmpresa, factura, idPunto));
            Assert.Equal("000000002", secuenciaSri.generarProximoNumeroDocumento(idEmpresa, factura, idPunto));
            Assert.Equal("000000003", new SecuenciaSRIControlador().generarProximoNumeroDocumento(idEmpresa, factura, idPunto));
            // A type with no electronic voucher has no SRI sequence; nor has another company's point.
            Assert.Equal("", new SecuenciaSRIControlador().generarProximoNumeroDocumento(idEmpresa, notaVenta, idPunto));
            Assert.Equal("", new SecuenciaSRIControlador().generarProximoNumeroDocumento(1, factura, idPunto));
        }
    }
}
