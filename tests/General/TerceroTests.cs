/*
 * Tests third parties made by Datos.tercero: lookups by id and identification, listing by company,
 * type code and filter, existence checks, type links added and edited, and the birthday list. A
 * tercero belongs to a company through gen_empresa_tercero and takes a role through a
 * gen_tipo_tercero beneath it. So every listing and check is scoped by company and type code, and
 * deleting either the tercero or its type link hides it. Each test uses a new company, so the
 * Single and Empty assertions only see its own rows.
 */
using System;
using System.Linq;
using Controlador.General;
using Modelo;
using Xunit;

namespace Tests.General
{
    /// <summary>Customers and suppliers, their type links per company, and the birthday list.</summary>
    [Collection("BaseDatos")]
    public class TerceroTests
    {
        public TerceroTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        [Fact]
        public void tercero_guardado_buscado_y_listado_por_tipo()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            gen_tercero cliente = Datos.tercero(idEmpresa, "ana@ejemplo.example", null);
            var controlador = new TerceroControlador();
            // Both lookups on one controller return the same instance, so genTercero now holds
            // this customer and the edit below applies to it.
            Assert.Same(controlador.obtenerPorId((int)cliente.id_tercero), controlador.obtenerPorIdentificacion(cliente.numero_identificacion));
            controlador.genTercero.nombre_comercial = "Almacén Ana";
            Assert.True(controlador.persistir(), controlador.mensaje);
            Assert.Equal("Almacén Ana", new TerceroControlador().obtenerPorId((int)cliente.id_tercero).nombre_comercial);
            Assert.Null(new TerceroControlador().obtenerPorIdentificacion("NOEXISTE"));

            // Listed under the company and the type it has; the filter ignores case.
            Assert.Equal(cliente.id_tercero, new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "CLI", null).Single().id_tercero);
            Assert.Single(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "CLI", "almacén ana"));
            // The lower-cased surname still matches, so the filter covers the surname as well.
            Assert.Single(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "CLI", cliente.apellido.ToLowerInvariant()));
            Assert.Empty(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "CLI", "ninguno"));
            Assert.Empty(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "PRV", null));
            // Company 1 has no link to this tercero, so even its own identification finds nothing
            // there.
            Assert.Empty(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(1, "CLI", cliente.numero_identificacion));

            // The check is true only for the company and type code the tercero is linked with.
            Assert.True(new TerceroControlador().verificarPorNumeroIdentificacionPorIdEmpresaPorCodigoTipoTercero(cliente.numero_identificacion, idEmpresa, "CLI"));
            Assert.False(new TerceroControlador().verificarPorNumeroIdentificacionPorIdEmpresaPorCodigoTipoTercero(cliente.numero_identificacion, idEmpresa, "PRV"));
            Assert.False(new TerceroControlador().verificarPorNumeroIdentificacionPorIdEmpresaPorCodigoTipoTercero(cliente.numero_identificacion, 1, "CLI"));

            // A deleted tercero, or one whose type link is deleted, leaves the listing.
            gen_tercero borrado = Datos.tercero(idEmpresa, null, null);
            var edicion = new TerceroControlador();
            edicion.obtenerPorId((int)borrado.id_tercero).borrado = true;
            Assert.True(edicion.persistir(), edicion.mensaje);
            gen_tercero sinTipo = Datos.tercero(idEmpresa, null, null);
            var tipo = new TipoTerceroControlador();
            // Only the type link is deleted; the tercero itself stays.
            tipo.obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)sinTipo.id_tercero, "CLI").borrado = true;
            Assert.True(tipo.persistir(), tipo.mensaje);
            // Of the three customers only the first is left; an empty filter lists like a null
            // one.
            Assert.Equal(cliente.id_tercero, new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "CLI", "").Single().id_tercero);
        }

        [Fact]
        public void tipo_de_tercero_nuevo_se_inserta_y_se_edita()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            gen_tercero tercero = Datos.tercero(idEmpresa, null, null);
            // The new tercero only has the CLI type, so the PRV link is not there yet.
            Assert.Null(new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)tercero.id_tercero, "PRV"));

            var tipo = new TipoTerceroControlador();
            // A second type link under the same company link the tercero got from Datos.
            tipo.genTipoTercero = new gen_tipo_tercero { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa_tercero = tercero.gen_empresa_tercero.Single().id_empresa_tercero, id_tipo_tercero = Datos.catalogo("TIPTER", "PRV") };
            Assert.True(tipo.persistir(), tipo.mensaje);
            // persistir fills in the generated id of the new link.
            Assert.NotEqual(0, tipo.genTipoTercero.id_tipo_tercero_tercero);
            gen_tipo_tercero proveedor = new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)tercero.id_tercero, "PRV");
            Assert.Equal(tipo.genTipoTercero.id_tipo_tercero_tercero, proveedor.id_tipo_tercero_tercero);
            Assert.Single(new TerceroControlador().listarPorIdEmpresaPorCodigoTipoTerceroPorFiltro(idEmpresa, "PRV", null));

            var edicion = new TipoTerceroControlador();
            edicion.obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)tercero.id_tercero, "PRV").cupo_credito = 500m;
            Assert.True(edicion.persistir(), edicion.mensaje);
            Assert.Equal(500m, new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)tercero.id_tercero, "PRV").cupo_credito);
            // Editing the PRV link's credit limit leaves the CLI link at 0.
            Assert.Equal(0m, new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(idEmpresa, (int)tercero.id_tercero, "CLI").cupo_credito);
            // The link belongs to the new company, so company 1 gives null.
            Assert.Null(new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(1, (int)tercero.id_tercero, "PRV"));
        }

        [Fact]
        public void cumpleanieros_del_dia_con_correo_de_la_empresa()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            DateTime hoy = DateTime.Today;
            // Born today thirty years ago at 15:00; the time of day must not affect the match.
            gen_tercero cumple = Datos.tercero(idEmpresa, "cumple@ejemplo.example", hoy.AddYears(-30).AddHours(15));
            // A supplier with an empty main email but an alternate one is listed too, so the list
            // covers every type and accepts either address.
            gen_tercero alterno = Datos.tercero(idEmpresa, "", hoy.AddYears(-41), "PRV", "alterno@ejemplo.example");
            Datos.tercero(idEmpresa, "manana@ejemplo.example", hoy.AddDays(1).AddYears(-30));
            Datos.tercero(idEmpresa, "ayer@ejemplo.example", hoy.AddDays(-1).AddYears(-25));
            // Born today but with a null or empty email and no alternate, so neither of the next
            // two is listed.
            Datos.tercero(idEmpresa, null, hoy.AddYears(-20));
            Datos.tercero(idEmpresa, "", hoy.AddYears(-22));
            Datos.tercero(idEmpresa, "sinfecha@ejemplo.example", null);
            // Born on 29 February: in a year without one, the query still answers.
            Datos.tercero(idEmpresa, "bisiesto@ejemplo.example", new DateTime(2000, 2, 29));
            // Born today but in another company, so it is not listed.
            Datos.tercero(Datos.empresa().id_empresa, "otra@ejemplo.example", hoy.AddYears(-35));

            var lista = new TerceroControlador().listarPorFechaNacimientoActualPorIdEmpresa(idEmpresa);
            // Only these two match; they are sorted by id so the result order does not matter.
            Assert.Equal(new[] { cumple.id_tercero, alterno.id_tercero }, lista.Select(a => a.id_tercero).OrderBy(a => a));
            Assert.Equal("cumple@ejemplo.example", lista.Single(a => a.id_tercero == cumple.id_tercero).email);
        }
    }
}
