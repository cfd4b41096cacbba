/*
 * Builds the rows the General tests need through the same controllers the program uses. Each
 * helper asserts that persistir succeeded and returns the saved entity with its generated ids.
 * Values come from unico, so tests that share one database never collide on identification numbers
 * or names. empresa copies its catalog ids from company 1, tercero looks catalog ids up by group
 * and mnemonic, and cuentaCorreo only builds an account that has not been saved.
 */
using System;
using System.Collections.Generic;
using Controlador.General;
using Modelo;
using Xunit;

namespace Tests.General
{
    /// <summary>Rows the General tests create through the controllers.</summary>
    static class Datos
    {
        /// <summary>
        /// Twelve upper-case hex characters from a new GUID, such as "3F2A9C0B71DE"; callers cut it
        /// further where a column takes ten characters.
        /// </summary>
        public static string unico() => Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();

        /// <summary>
        /// Resolves a catalog id from its group and mnemonic, such as ("TIPTER", "CLI") for the
        /// customer type used by tercero.
        /// </summary>
        public static int catalogo(string grupo, string nemonico) => new CatalogoControlador().obtenerPorCodigoGrupoPorCodigoCatalogo(grupo, nemonico).id_catalogo_general;

        /// <summary>A new company with the seed company's catalog choices, one establishment and one emission point.</summary>
        public static gen_empresa empresa(string nombre = null)
        {
            // Company 1 must exist; its catalog ids are already valid, which saves looking up each
            // one for the new company.
            gen_empresa semilla = new EmpresaControlador().obtenerPorId(1);
            nombre = nombre ?? "EMPRESA " + unico();
            // The identification number is ten characters of unico plus "001", which gives a
            // 13-character value.
            var controlador = new EmpresaControlador
            {
                genEmpresa = new gen_empresa
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = semilla.id_tipo_personeria,
                    id_tipo_contribuyente = semilla.id_tipo_contribuyente, id_tipo_identificacion = semilla.id_tipo_identificacion,
                    id_ciudad = semilla.id_ciudad, id_moneda = semilla.id_moneda, id_ambiente_comprobante_electronico = semilla.id_ambiente_comprobante_electronico,
                    id_tipo_emision_comprobante_electronico = semilla.id_tipo_emision_comprobante_electronico,
                    id_version_comprobante_electronico = semilla.id_version_comprobante_electronico, id_tipo_firma = semilla.id_tipo_firma,
                    numero_identificacion = unico().Substring(0, 10) + "001", nombre_comercial = nombre, razon_social = nombre + " S.A.", leyenda_regimen = ""
                }
            };
            // The company must be saved first, because the establishment below reads its generated
            // id_empresa back from controlador.genEmpresa.
            Assert.True(controlador.persistir(), controlador.mensaje);
            var establecimiento = new EstablecimientoControlador();
            // The order company, establishment, emission point matters: each row takes the id
            // generated for the one before it.
            establecimiento.genEstablecimiento = new gen_establecimiento { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = controlador.genEmpresa.id_empresa, id_actividad_economica = catalogo("ACTECO", "COMMEN"), nemonico = "MATRIZ", nombre = "MATRIZ", codigo_sri = "001" };
            Assert.True(establecimiento.persistir(), establecimiento.mensaje);
            var punto = new PuntoEmisionControlador();
            // EmpresaTests relies on a new company having exactly this one establishment and one
            // emission point.
            punto.genPuntoEmision = new gen_punto_emision { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_establecimiento = establecimiento.genEstablecimiento.id_establecimiento, nemonico = "CAJA1", nombre = "CAJA 1", codigo_sri = "001" };
            Assert.True(punto.persistir(), punto.mensaje);
            return controlador.genEmpresa;
        }

        /// <summary>A person with a cédula, linked to the company under the given third-party type.</summary>
        public static gen_tercero tercero(int idEmpresa, string email, DateTime? nacimiento, string tipo = "CLI", string emailAlterno = null)
        {
            // Fixed personal catalog choices for a natural person with a cédula; the city is taken
            // from company 1.
            var tercero = new gen_tercero
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = catalogo("TIPPER", "NAT"), id_tipo_contribuyente = catalogo("TIPCON", "NOR"),
                id_tipo_identificacion = catalogo("TIPIDE", "CED"), id_estado_civil = catalogo("ESTCIV", "SOL"), id_tipo_discapacidad = catalogo("TIPDIS", "NIN"),
                id_genero = catalogo("GENERO", "FEM"), id_tipo_sangre = catalogo("TIPSAN", "ND"), id_ciudad = new EmpresaControlador().obtenerPorId(1).id_ciudad,
                numero_identificacion = unico().Substring(0, 10), codigo = unico(), nombre = "Ana", apellido = "Pérez " + unico(), email = email, email_alterno = emailAlterno, fecha_nacimiento = nacimiento
            };
            // The type link sits under the company link, and both hang off the tercero, so a
            // single persistir saves all three rows.
            var empresaTercero = new gen_empresa_tercero { id_empresa = idEmpresa };
            empresaTercero.gen_tipo_tercero.Add(new gen_tipo_tercero { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_tercero = catalogo("TIPTER", tipo) });
            tercero.gen_empresa_tercero.Add(empresaTercero);
            var controlador = new TerceroControlador { genTercero = tercero };
            Assert.True(controlador.persistir(), controlador.mensaje);
            return tercero;
        }

        /// <summary>
        /// Only builds the entity and does not save it; the port is stored as text and the login
        /// user equals the address.
        /// </summary>
        public static gen_cliente_email cuentaCorreo(int idEmpresa, string servidor, int puerto, string email) => new gen_cliente_email
        {
            fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = idEmpresa, servidor_email = servidor, puerto = puerto.ToString(),
            usuario = email, contrasenia = "clave", email = email, nombre_mostrar = "Ventas", mensaje_defecto = ""
        };
    }
}
