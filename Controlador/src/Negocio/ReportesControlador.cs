/*
 * Builds T-SQL batches for report data and runs each one through a new AccesoDatos. There are four
 * reports: an electronic receipt listed line by line, the payment methods of one transaction, a
 * sales listing for a date range, and a month-by-month sales summary covering six yearly windows.
 * Every input is written into the SQL text as a literal. Each method returns the first table of
 * the executed batch. The class keeps no state, so the methods can be called in any order.
 */
#pragma warning disable 1591
using Modelo;
using System.Text;
namespace Controlador.Negocio
{
    /// <summary>
    /// Clase para generar la información de los reportes
    /// </summary>
    public class ReportesControlador
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReportesControlador()
        {
        }
        /// <summary>
        /// Método que genera el formato del comprobante electrónico
        /// </summary>
        /// <param name="idTransaccion"></param>
        /// <returns>Tabla con el/los resultados de la búsqueda</returns>
        public System.Data.DataTable comprobanteElectronico(long idTransaccion)
        {
            // The batch has three steps. It first stores one totals row for the transaction in
            // #TOTALES, then selects one row per live detail line with the header, authorization
            // and totals repeated on each row, and then drops #TOTALES. The middle SELECT is the
            // only statement that returns rows, so it is the table this method returns.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" DECLARE @idTransaccion BIGINT");
            // The id is written in as a numeric literal once, and both SELECT statements then read
            // it through @idTransaccion.
            strBuilder.Append(" SET @idTransaccion = " + idTransaccion.ToString());
            strBuilder.Append(" SELECT d.id_transaccion");
            // The rate text splits the net amounts. For example, lines with net 100 at rate '12'
            // and net 50 at rate '0' give SUBTOTAL12 100 and SUBTOTAL0 50. A line with no IVA row
            // has a NULL s.valor, so it fails both tests and adds only to SUBTOTAL and
            // SUBTOTALSINIMPUESTOS.
            strBuilder.Append(" , SUM(d.precio_total) SUBTOTAL, SUM(CASE WHEN s.valor <> '0' THEN d.precio_total_neto ELSE 0 END) SUBTOTAL12");
            strBuilder.Append(" , SUM(CASE WHEN s.valor = '0' THEN d.precio_total_neto ELSE 0 END) SUBTOTAL0, 0.00 SUBTOTALNOOBJIVA");
            // SUBTOTALSINIMPUESTOS sums the net amount of every live line, whether or not it has a
            // tax row, and DESCUENTO sums the line discounts.
            strBuilder.Append(" , SUM(d.precio_total_neto) SUBTOTALSINIMPUESTOS, 0.00 SUBTOTALEXCENTOIVA, SUM(d.descuento_total) DESCUENTO");
            // ICE is summed apart, so a line that also carries ICE is counted once in the sums
            // above.
            strBuilder.Append(" , (SELECT ISNULL(SUM(ic.valor_total_impuesto_o_recargo), 0) FROM inv_detalle_transaccion dc INNER JOIN inv_detalle_transaccion_impuesto ic ON dc.id_detalle_transaccion = ic.id_detalle_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_sri sc ON ic.id_impuesto_o_recargo = sc.id_catalogo_sri INNER JOIN gen_catalogo_sri pc ON sc.id_catalogo_sri_padre = pc.id_catalogo_sri");
            strBuilder.Append(" WHERE dc.borrado = 0 AND ic.borrado = 0 AND pc.nemonico = 'PRCICE' AND dc.id_transaccion = @idTransaccion) ICE");
            // Only the left-joined IVA rows reach this sum, so a line without IVA adds 0 to it.
            strBuilder.Append(" , SUM(CASE WHEN p.nemonico = 'PRCIVA' THEN i.valor_total_impuesto_o_recargo ELSE 0 END) IVA");
            strBuilder.Append(" , 0.00 IRBPNR, 0.00 PROPINA, SUM(d.valor_total) VALORTOTAL");
            // The grouping is by transaction and the filter is one id, so #TOTALES holds at most
            // one row. If the transaction has no live lines, the table is empty and the inner join
            // below returns no rows at all.
            strBuilder.Append(" INTO #TOTALES");
            strBuilder.Append(" FROM inv_detalle_transaccion d");
            // The parenthesised join makes the line's live IVA row, its rate and its parent
            // category a single unit that is left-joined to the detail, so each line counts once
            // and a line with no tax row stays in the totals.
            strBuilder.Append(" LEFT JOIN(inv_detalle_transaccion_impuesto i INNER JOIN gen_catalogo_sri s ON i.id_impuesto_o_recargo = s.id_catalogo_sri");
            strBuilder.Append(" INNER JOIN gen_catalogo_sri p ON s.id_catalogo_sri_padre = p.id_catalogo_sri");
            strBuilder.Append(" ) ON d.id_detalle_transaccion = i.id_detalle_transaccion AND i.borrado = 0 AND p.nemonico = 'PRCIVA'");
            strBuilder.Append(" WHERE d.borrado = 0 AND d.id_transaccion = @idTransaccion");
            strBuilder.Append(" GROUP BY d.id_transaccion");
            strBuilder.Append(" SELECT");
            strBuilder.Append(" e.numero_identificacion IDENTIFICACIONEMPRESA, e.nombre_comercial NOMBRECOMERCIALEMPRESA, e.razon_social RAZONSOCIALEMPRESA");
            // Under the default null-concatenation setting, a NULL in any of the three address
            // parts makes the whole DIRECCIONEMPRESA NULL.
            strBuilder.Append(" , e.calle_principal + ' ' + e.numero_lote + ' ' + e.calle_secundaria DIRECCIONEMPRESA");
            strBuilder.Append(" , e.telefono TELEFONOEMPRESA, e.telefono_alterno TELEFONOALTERNOEMPRESA, e.telefono_movil TELEFONOMOVILEMPRESA, e.telefono_movil_alterno TELEFONOMOVILALTERNOEMPRESA, e.email EMAILEMPRESA, e.email_alterno EMAILALTERNOEMPRESA, e.pagina_web WEBEMPRESA");
            // A NULL flag is treated as 0, so it prints 'NO'.
            strBuilder.Append(" , e.resolucion_contribuyente_especial RESOLUCIONCONTRIBUYENTEESPECIAL, CASE WHEN ISNULL(e.es_obligado_contabilidad, 0) = 0 THEN 'NO' ELSE 'SI' END OBLIGADOLLEVARCONTABILIDAD");
            strBuilder.Append(" , e.leyenda_regimen REGIMEN");
            // A company that is not a withholding agent gets an empty string. An agent with no
            // resolution number still gets the label with nothing after 'No. '.
            strBuilder.Append(" , CASE WHEN ISNULL(e.es_agente_retencion, 0) = 0 THEN '' ELSE 'RESOLUCIÓN AGENTE DE RETENCIÓN No. ' + ISNULL(e.resolucion_agente_retencion, '') END RESOLUCIONAGENTERETENCION");
            strBuilder.Append(" , ISNULL(es.direccion, '') DIRECCIONSUCURSAL, ISNULL(ae.nombre, '') ACTIVIDADECONOMICAESTABLECIMIENTO");
            strBuilder.Append(" , t.codigo CODIGOTRANSACCION");
            // A transaction type code outside these four leaves TIPODOCUMENTO NULL.
            strBuilder.Append(" , CASE WHEN t.codigo = '200' THEN 'FATURA ELECTRÓNICA'");
            strBuilder.Append(" WHEN t.codigo = '202' THEN 'NOTA DE CRÉDITO ELECTRÓNICA'");
            strBuilder.Append(" WHEN t.codigo = '111' THEN 'LIQUIDACIÓN DE COMPRA ELECTRÓNICA'");
            strBuilder.Append(" WHEN t.codigo = '204' THEN 'GUÍA DE REMISIÓN ELECTRÓNICA'");
            strBuilder.Append(" END");
            strBuilder.Append(" TIPODOCUMENTO");
            // The number is establishment, emission point and sequence joined with dashes.
            strBuilder.Append(" , f.codigo_establecimiento_sri + '-' + f.codigo_punto_emision_sri + '-' + f.secuencia_sri NUMEROFACTURA");
            // Only an empty-string authorization number is replaced by the access key. A NULL
            // number fails the comparison, so the ELSE branch returns it as NULL.
            strBuilder.Append(" , CASE WHEN a.numero_autorizacion = '' THEN a.clave_acceso ELSE a.numero_autorizacion END NUMEROAUTORIZACION");
            strBuilder.Append(" , a.fecha_autorizacion FECHAAUTORIZACION, m.nombre AMBIENTE, s.nombre EMISION, a.clave_acceso CLAVEACCESO");
            // The commercial name is blanked when it equals the legal name, so the same text is
            // not shown twice.
            strBuilder.Append(" , f.razon_social RAZONSOCIAL, CASE WHEN f.razon_social = f.nombre_comercial THEN '' ELSE f.nombre_comercial END NOMBRECOMERCIAL");
            strBuilder.Append(" , f.numero_identificacion NUMEROIDENTIFICACIONTERCERO, ISNULL(f.placa_transporte, '') PLACA, f.fecha_transaccion FECHAEMISION");
            strBuilder.Append(" , i.codigo CODIGOPRINCIPAL, i.codigo_alterno CODIGOAUXILIAR, d.cantidad, d.codigo_medida UNIDADMEDIDA, i.nombre NOMBRE");
            strBuilder.Append(" , i.nombre DESCRIPCION, k.nombre DETALLEADICIONAL, '' GUIA, d.precio_unitario PRECIOUNITARIO, d.precio_total PRECIOTOTAL");
            strBuilder.Append(" , ISNULL(d.descuento_total, 0) DESCUENTOTOTAL, d.precio_total_neto PRECIOTOTALNETO");
            // The totals come from the single #TOTALES row, so every line row carries the same
            // totals.
            strBuilder.Append(" , 0 TOTALVALOREXTRANOTRIBUTARIO, l.SUBTOTAL, l.SUBTOTAL12, l.SUBTOTAL0, l.SUBTOTALNOOBJIVA, l.SUBTOTALSINIMPUESTOS, l.SUBTOTALEXCENTOIVA, l.DESCUENTO");
            strBuilder.Append(" , l.ICE, l.IVA, l.IRBPNR, l.PROPINA, l.VALORTOTAL");
            strBuilder.Append(" , ISNULL(f.direccion, '') DIRECCIONTERCERO, ISNULL(f.telefono, '') TELEFONOTERCERO");
            strBuilder.Append(" , ISNULL(f.email, '') EMAILTERCERO, '' MENSAJE");
            // The join chain runs company, establishment, emission point, transaction. The company
            // shown is therefore the one that owns the transaction's emission point.
            strBuilder.Append(" FROM gen_empresa e INNER JOIN gen_establecimiento es ON e.id_empresa = es.id_empresa");
            strBuilder.Append(" INNER JOIN gen_catalogo_general ae ON es.id_actividad_economica = ae.id_catalogo_general");
            strBuilder.Append(" INNER JOIN gen_punto_emision pe ON es.id_establecimiento = pe.id_establecimiento");
            strBuilder.Append(" INNER JOIN inv_transaccion f ON pe.id_punto_emision = f.id_punto_emision");
            // All joins here are inner joins. The whole result is empty if the establishment's
            // economic activity, the authorization, or its environment or emission-type catalog
            // rows are missing.
            strBuilder.Append(" INNER JOIN #TOTALES l ON f.id_transaccion = l.id_transaccion");
            strBuilder.Append(" INNER JOIN gen_tipo_transaccion t ON t.id_tipo_transaccion = f.id_tipo_transaccion");
            // The authorization row is matched by the referenced transaction id and must have the
            // same transaction type.
            strBuilder.Append(" INNER JOIN ce_autorizacion a ON f.id_transaccion = a.id_referencia AND a.id_tipo_transaccion = f.id_tipo_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_general m ON a.id_ambiente_comprobante_electronico = m.id_catalogo_general");
            strBuilder.Append(" INNER JOIN gen_catalogo_general s ON a.id_tipo_emision_comprobante_electronico = s.id_catalogo_general");
            strBuilder.Append(" INNER JOIN inv_detalle_transaccion d ON f.id_transaccion = d.id_transaccion");
            strBuilder.Append(" INNER JOIN inv_item i ON d.id_item = i.id_item");
            // The brand join is inner, so a line whose item has no matching brand row is left out
            // of the listing.
            strBuilder.Append(" INNER JOIN gen_catalogo_negocio k ON i.id_marca = k.id_catalogo_negocio");
            strBuilder.Append(" WHERE d.borrado = 0 AND f.id_transaccion = @idTransaccion");
            // Rows come out in detail id order.
            strBuilder.Append(" ORDER BY d.id_detalle_transaccion");
            // If the temporary table stayed in the session, a later SELECT ... INTO #TOTALES on
            // that session would fail because the table already exists.
            strBuilder.Append(" DROP TABLE #TOTALES");
            AccesoDatos objAccesoDatos = new AccesoDatos();
            // Each call opens its own AccesoDatos, and Tables[0] is the line listing.
            return objAccesoDatos.ejecutarQry(strBuilder.ToString()).Tables[0];
        }
        /// <summary>
        /// Método que genera el listado de las formas de pago
        /// </summary>
        /// <param name="idTransaccion"></param>
        /// <returns>Tabla con el/los resultados de la búsqueda</returns>
        public System.Data.DataTable listarFormasPagoCePorIdTransaccion(long idTransaccion)
        {
            // Two grouped queries are joined by UNION ALL. The first covers payment methods with
            // credit days and the second those without. Each yields one row per SRI catalog name,
            // with the summed paid value.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" SELECT");
            strBuilder.Append(" c.nombre FORMAPAGO, SUM(d.valor_pago) VALOR");
            // SRI code '20' gets a term of 0 even when its payment method has credit days.
            strBuilder.Append(" , MAX(CASE WHEN c.codigo = '20' THEN 0");
            // Two payments of the same credit method on one receipt keep its term: 30 and 30
            // give PLAZO 30.
            strBuilder.Append(" ELSE fp.dias_credito");
            strBuilder.Append(" END)");
            strBuilder.Append(" PLAZO, 'DÍAS' TIEMPO");
            strBuilder.Append(" FROM inv_transaccion fe");
            strBuilder.Append(" INNER JOIN gen_detalle_pago d ON d.id_transaccion_inv = fe.id_transaccion");
            strBuilder.Append(" INNER JOIN gen_forma_pago_empresa fpe ON d.id_forma_pago_empresa = fpe.id_forma_pago_empresa");
            strBuilder.Append(" INNER JOIN gen_forma_pago fp ON fpe.id_forma_pago = fp.id_forma_pago");
            // A method with no SRI code gets a NULL FORMAPAGO, and all such methods fall into one
            // NULL group.
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri c ON fp.id_codigo_sri = c.id_catalogo_sri");
            strBuilder.Append(" WHERE d.borrado = 0 AND fe.id_transaccion = " + idTransaccion.ToString());
            strBuilder.Append(" AND fp.dias_credito <> 0");
            // Payments whose methods share a catalog name merge into one row. For example, two
            // payments of 40 and 60 under one name give a single row with VALOR 100.
            strBuilder.Append(" GROUP BY c.nombre, fe.id_transaccion");
            // UNION ALL keeps duplicates. A name used both by a credit method and by a no-credit
            // method therefore shows up on two rows.
            strBuilder.Append(" UNION ALL");
            strBuilder.Append(" SELECT");
            strBuilder.Append(" c.nombre FORMAPAGO, SUM(d.valor_pago) VALOR");
            // Methods without credit days always report term 0.
            strBuilder.Append(" , 0 PLAZO, 'DÍAS' TIEMPO");
            strBuilder.Append(" FROM inv_transaccion fe");
            strBuilder.Append(" INNER JOIN gen_detalle_pago d ON d.id_transaccion_inv = fe.id_transaccion");
            strBuilder.Append(" INNER JOIN gen_forma_pago_empresa fpe ON d.id_forma_pago_empresa = fpe.id_forma_pago_empresa");
            strBuilder.Append(" INNER JOIN gen_forma_pago fp ON fpe.id_forma_pago = fp.id_forma_pago");
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri c ON fp.id_codigo_sri = c.id_catalogo_sri");
            strBuilder.Append(" WHERE d.borrado = 0 AND fe.id_transaccion = " + idTransaccion.ToString());
            strBuilder.Append(" AND fp.dias_credito = 0");
            strBuilder.Append(" GROUP BY c.nombre");
            // The positions refer to FORMAPAGO and PLAZO, so rows are ordered by name and then by
            // term.
            strBuilder.Append(" ORDER BY 1, 3");
            AccesoDatos objAccesoDatos = new AccesoDatos();
            return objAccesoDatos.ejecutarQry(strBuilder.ToString()).Tables[0];
        }
        /// <summary>
        /// Método que lista las ventas en un rango de fechas
        /// </summary>
        /// <param name="fechaDesde"></param>
        /// <param name="fechaHasta"></param>
        /// <returns>Tabla con el/los resultados de la búsqueda</returns>
        public System.Data.DataTable listarVentas(System.DateTime fechaDesde, System.DateTime fechaHasta)
        {
            // Two branches are combined. Annulled documents (state 'ANU') are listed with zero
            // amounts, and current documents (state 'CRR') are listed with their summed amounts,
            // one row per transaction.
            StringBuilder strBuilder = new StringBuilder();
            // The date bounds are built from the day only, and the range is half-open: from
            // @fechaDesde up to, but not including, @fechaHasta.
            strBuilder.Append(" SET DATEFORMAT dmy;");
            // Only the date part is kept; @fechaHasta is the midnight after the last day, so rows
            // at any time of that day are inside the range.
            strBuilder.Append(" DECLARE @fechaDesde DATETIME2 = '" + fechaDesde.ToString("yyyy-MM-dd") + "'");
            strBuilder.Append(" DECLARE @fechaHasta DATETIME2 = '" + fechaHasta.AddDays(1).ToString("yyyy-MM-dd") + "'");
            strBuilder.Append(" SELECT t.* FROM (");
            strBuilder.Append(" SELECT");
            strBuilder.Append(" tc.nombre MODULO");
            strBuilder.Append(" , a.fecha_transaccion FECHADOCUMENTO");
            // For sign '-' the number stands alone. Otherwise the SRI sequence is appended, with a
            // NULL sequence treated as empty.
            strBuilder.Append(" , a.numero_transaccion + CASE WHEN t.signo = '-' THEN '' ELSE ISNULL(a.secuencia_sri, '') END NUMERODOCUMENTO");
            // Sign '+' documents show the related document's establishment, point and sequence,
            // and all others show their own.
            strBuilder.Append(" , CASE WHEN t.signo = '+' THEN a.codigo_establecimiento_relacionado_sri + '-' + a.codigo_punto_emision_relacionado_sri + '-' + a.secuencia_relacionada_sri");
            strBuilder.Append(" ELSE  a.codigo_establecimiento_sri + '-' + a.codigo_punto_emision_sri + '-' + a.secuencia_sri END NUMERODOCUMENTOFISICO");
            strBuilder.Append(" , CASE WHEN t.signo = '+' THEN a.codigo_establecimiento_relacionado_sri + '-' + a.codigo_punto_emision_relacionado_sri + '-' + a.secuencia_relacionada_sri");
            strBuilder.Append(" ELSE  a.secuencia_sri END SOLONUMERODOCUMENTOFISICO");
            // For annulled rows the identification and the name are prefixed with the transaction
            // type name and the state name, so the annulment is visible in the listing.
            strBuilder.Append(" , ts.nombre TIPOSUSTENTO, td.nombre TIPODOCUMENTO, t.nombre + ' ' + e.nombre + ' - ' + a.numero_identificacion NUMEROIDENTIFICACIONTERCERO");
            strBuilder.Append(" , t.nombre + ' ' + e.nombre + ' - ' + a.nombre_comercial NOMBRECOMERCIAL, '' SECTOR, a.numero_identificacion_vendedor NUMEROIDENTIFICACIONRESPONSABLE");
            // Annulled documents appear with zero amounts, so they are listed without changing any
            // sum.
            strBuilder.Append(" , a.nombres_vendedor NOMBRESRESPONSABLE, 0 VALORBRUTO, 0 VALORDESCUENTO, 0 VALORNETO, 0 VALORIVA, 0 VALORTAR0, 0 VALORTAR12, 0 VALORTOTAL");
            strBuilder.Append(" , '' GRUPOTERCERO");
            strBuilder.Append(" FROM gen_tipo_transaccion t");
            strBuilder.Append(" INNER JOIN inv_transaccion a ON t.id_tipo_transaccion = a.id_tipo_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_general e ON a.id_estado = e.id_catalogo_general");
            strBuilder.Append(" INNER JOIN gen_tipo_tercero tt ON a.id_tipo_tercero = tt.id_tipo_tercero_tercero");
            strBuilder.Append(" INNER JOIN gen_catalogo_general gr ON tt.id_tipo_tercero = gr.id_catalogo_general");
            strBuilder.Append(" INNER  JOIN gen_catalogo_sri tc ON a.id_tipo_comprobante_sri = tc.id_catalogo_sri");
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri ts ON a.id_tipo_sustento_sri = ts.id_catalogo_sri");
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri td ON a.id_tipo_documento_sri = td.id_catalogo_sri");
            // The annulled branch takes codes 200, 202, 208 and 220, within the half-open date
            // range.
            strBuilder.Append(" WHERE t.codigo IN('200', '202', '208', '220') AND a.fecha_transaccion >= @fechaDesde AND a.fecha_transaccion < @fechaHasta");
            strBuilder.Append(" AND e.nemonico IN('ANU')");
            strBuilder.Append(" UNION ALL");
            // The current-document branch repeats the numbering rules of the first branch. The one
            // difference is that for sign '+', SOLONUMERODOCUMENTOFISICO here is only the related
            // sequence, without dashes.
            strBuilder.Append(" SELECT tc.nombre MODULO, a.fecha_transaccion FECHADOCUMENTO, a.numero_transaccion + CASE WHEN t.signo = '-' THEN '' ELSE ISNULL(a.secuencia_sri, '') END NUMERODOCUMENTO");
            strBuilder.Append(" , CASE WHEN t.signo = '+' THEN a.codigo_establecimiento_relacionado_sri + '-' + a.codigo_punto_emision_relacionado_sri + '-' + a.secuencia_relacionada_sri");
            strBuilder.Append(" ELSE a.codigo_establecimiento_sri + '-' + a.codigo_punto_emision_sri + '-' + a.secuencia_sri END NUMERODOCUMENTOFISICO, ");
            strBuilder.Append(" CASE WHEN t.signo = '+' THEN a.secuencia_relacionada_sri ELSE a.secuencia_sri END SOLONUMERODOCUMENTOFISICO, '' TIPOSUSTENTO, td.nombre TIPODOCUMENTO");
            strBuilder.Append(" , a.numero_identificacion NUMEROIDENTIFICACIONTERCERO, ");
            strBuilder.Append(" a.nombre_comercial NOMBRECOMERCIAL, '' SECTOR, a.numero_identificacion_vendedor NUMEROIDENTIFICACIONRESPONSABLE, a.nombres_vendedor NOMBRESRESPONSABLE");
            // Line amounts are negated for sign '+' types. A line of 100 is reported as -100, so
            // those documents subtract from the totals.
            strBuilder.Append(" , SUM(CASE WHEN t.signo = '+' THEN - b.precio_total ELSE b.precio_total END) VALORBRUTO");
            strBuilder.Append(" , ISNULL(SUM(CASE WHEN t.signo = '+' THEN - b.descuento_total ELSE b.descuento_total END), 0) VALORDESCUENTO");
            strBuilder.Append(" , SUM(CASE WHEN t.signo = '+'  THEN - b.precio_total_neto ELSE b.precio_total_neto END) VALORNETO");
            strBuilder.Append(" ,");
            // The tax and rate-split figures come from correlated subqueries per transaction. The
            // outer join to detail lines would otherwise multiply each tax row by the number of
            // lines. Like the sums above, they are negated for sign '+'.
            strBuilder.Append(" CASE WHEN t.signo = '+' THEN -1 ELSE 1 END * (SELECT SUM(i1.valor_total_impuesto_o_recargo) FROM inv_detalle_transaccion b1");
            strBuilder.Append(" INNER JOIN inv_detalle_transaccion_impuesto i1 ON b1.id_detalle_transaccion = i1.id_detalle_transaccion");
            strBuilder.Append(" WHERE b1.borrado = 0 AND i1.borrado = 0 AND b1.id_transaccion = a.id_transaccion)");
            strBuilder.Append(" VALORIVA,");
            strBuilder.Append(" CASE WHEN t.signo = '+' THEN -1 ELSE 1 END * (SELECT SUM(b1.precio_total_neto)");
            strBuilder.Append(" FROM inv_detalle_transaccion b1");
            strBuilder.Append(" INNER JOIN inv_detalle_transaccion_impuesto i1 ON b1.id_detalle_transaccion = i1.id_detalle_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_sri c1 ON i1.id_impuesto_o_recargo = c1.id_catalogo_sri");
            strBuilder.Append(" WHERE b1.borrado = 0 AND i1.borrado = 0 AND b1.id_transaccion = a.id_transaccion");
            // This sums net amounts of tax rows whose rate converts to 0. A transaction with no
            // such rows gets a NULL subquery result, so VALORTAR0 is NULL rather than 0; the same
            // holds for VALORTAR12.
            strBuilder.Append(" AND CONVERT(DECIMAL, c1.valor) = 0)");
            strBuilder.Append(" VALORTAR0,");
            strBuilder.Append(" CASE WHEN t.signo = '+' THEN -1 ELSE 1 END * (SELECT SUM(b1.precio_total_neto)");
            strBuilder.Append(" FROM inv_detalle_transaccion b1");
            strBuilder.Append(" INNER JOIN inv_detalle_transaccion_impuesto i1 ON b1.id_detalle_transaccion = i1.id_detalle_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_sri c1 ON i1.id_impuesto_o_recargo = c1.id_catalogo_sri");
            strBuilder.Append(" WHERE b1.borrado = 0 AND i1.borrado = 0 AND b1.id_transaccion = a.id_transaccion");
            strBuilder.Append(" AND CONVERT(DECIMAL, c1.valor) <> 0)");
            strBuilder.Append(" VALORTAR12");
            strBuilder.Append(" , SUM(CASE WHEN t.signo = '+' THEN - b.valor_total ELSE b.valor_total END) VALORTOTAL");
            strBuilder.Append(" , '' GRUPOTERCERO");
            strBuilder.Append(" FROM gen_tipo_transaccion t");
            strBuilder.Append(" INNER JOIN inv_transaccion a ON t.id_tipo_transaccion = a.id_tipo_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_general e ON a.id_estado = e.id_catalogo_general");
            // Detail lines are inner-joined and zero-quantity lines are filtered out. A
            // transaction whose lines all have quantity 0 therefore does not appear.
            strBuilder.Append(" INNER JOIN inv_detalle_transaccion b ON a.id_transaccion = b.id_transaccion");
            strBuilder.Append(" INNER JOIN gen_tipo_tercero tt ON a.id_tipo_tercero = tt.id_tipo_tercero_tercero");
            strBuilder.Append(" INNER  JOIN gen_catalogo_sri tc ON a.id_tipo_comprobante_sri = tc.id_catalogo_sri");
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri ts ON a.id_tipo_sustento_sri = ts.id_catalogo_sri");
            strBuilder.Append(" LEFT JOIN gen_catalogo_sri td ON a.id_tipo_documento_sri = td.id_catalogo_sri");
            // This branch also accepts codes 201 and 211, which the annulled branch does not.
            strBuilder.Append(" WHERE t.codigo IN('200', '201', '211', '202', '208', '220')");
            strBuilder.Append(" AND a.fecha_transaccion >= @fechaDesde AND a.fecha_transaccion < @fechaHasta");
            strBuilder.Append(" AND b.cantidad <> 0 AND e.nemonico IN('CRR')");
            // Grouping starts with a.id_transaccion, so each transaction gives one row. The other
            // listed columns are needed so they can appear in the select.
            strBuilder.Append(" GROUP BY a.id_transaccion, a.id_tipo_transaccion, tc.nombre, t.signo, a.fecha_transaccion, a.numero_transaccion, a.codigo_establecimiento_sri, a.codigo_punto_emision_sri");
            strBuilder.Append(" , a.secuencia_sri, a.numero_identificacion");
            strBuilder.Append(" , a.nombre_comercial, a.codigo_establecimiento_relacionado_sri, a.codigo_punto_emision_relacionado_sri, a.secuencia_relacionada_sri");
            strBuilder.Append(" , tc.nombre, td.nombre, a.numero_identificacion_vendedor, a.nombres_vendedor");
            // The union is wrapped in a derived table so it can be ordered by its aliases. The
            // physical sequence sorts as a number: '000000123' sorts as 123. A non-numeric value,
            // such as the dashed composite from the first branch's sign '+' rows, sorts as 0 and
            // comes first.
            strBuilder.Append(" ) t ORDER BY t.NOMBRESRESPONSABLE, t.FECHADOCUMENTO, CONVERT(BIGINT, CASE WHEN ISNUMERIC(t.SOLONUMERODOCUMENTOFISICO) = 1 THEN t.SOLONUMERODOCUMENTOFISICO ELSE '0' END) , t.TIPODOCUMENTO");
            AccesoDatos objAccesoDatos = new AccesoDatos();
            return objAccesoDatos.ejecutarQry(strBuilder.ToString()).Tables[0];
        }
        /// <summary>
        /// Método que lista el resumen de las ventas realizadas mes a mes
        /// </summary>
        /// <param name="fechaDesde"></param>
        /// <param name="fechaHasta"></param>
        /// <returns>Tabla con el/los resultados de la búsqueda</returns>
        public System.Data.DataTable listarResumenVentas(System.DateTime fechaDesde, System.DateTime fechaHasta)
        {
            // The query unions six windows of the same calendar span. The first uses the given
            // dates and each later one is moved back one year. A January to March range in year Y
            // also yields January to March of Y-1 down to Y-5.
            int cantidadPeriodos = 6;
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" SET DATEFORMAT dmy;");
            strBuilder.Append(" SELECT t.PERIODO, t.MES, t.ANIO, SUM(t.VALORBRUTO) VALORBRUTO, SUM(t.VALORDESCUENTO) VALORDESCUENTO, SUM(t.VALORNETO) VALORNETO");
            strBuilder.Append(" , SUM(t.VALORTOTAL) VALORTOTAL");
            strBuilder.Append(" , t.ORDEN FROM(");
            for (int i = 1; i <= cantidadPeriodos; i++)
            {
                // Both dates are shifted together before every window after the first. Because the
                // shift is cumulative, a range ending on February 29 becomes February 28 the year
                // before and stays on the 28th even in later leap years.
                if (!i.Equals(1))
                {
                    strBuilder.Append(" UNION ALL");
                    /*restar un año*/
                    fechaDesde = fechaDesde.AddYears(-1);
                    fechaHasta = fechaHasta.AddYears(-1);
                }
                // PERIODOID joins the year and month digits as text and converts the result to a
                // number. Year digits followed by 3 give a five-digit number, and followed by 11 a
                // six-digit one, so within one ANIO the numeric order still follows the months.
                strBuilder.Append(" SELECT CONVERT(INT, CONVERT(VARCHAR, YEAR(a.fecha_transaccion)) + CONVERT(VARCHAR, MONTH(a.fecha_transaccion))) PERIODOID");
                // DATENAME returns the month name in the session's language.
                strBuilder.Append(" , DATENAME(month, a.fecha_transaccion) + ' - ' + CONVERT(VARCHAR, YEAR(a.fecha_transaccion)) PERIODO, DATENAME(month, a.fecha_transaccion) MES");
                strBuilder.Append(" , YEAR(a.fecha_transaccion) ANIO, SUM(CASE WHEN t.signo = '+' THEN - b.precio_total ELSE b.precio_total END) VALORBRUTO");
                // The discount is always reported as 0 in this summary.
                strBuilder.Append(" , 0 VALORDESCUENTO");
                strBuilder.Append(" , SUM(CASE WHEN t.signo = '+' THEN - b.precio_total_neto ELSE b.precio_total_neto END) VALORNETO");
                // ORDEN holds the same constant on every row, so grouping by it in the outer query
                // does not split any period.
                strBuilder.Append(" , SUM(CASE WHEN t.signo = '+' THEN - b.valor_total ELSE b.valor_total END) VALORTOTAL, 1ORDEN");
                strBuilder.Append(" FROM gen_tipo_transaccion t");
                strBuilder.Append(" INNER JOIN inv_transaccion a ON t.id_tipo_transaccion = a.id_tipo_transaccion");
                strBuilder.Append(" INNER JOIN gen_catalogo_general e ON a.id_estado = e.id_catalogo_general");
                strBuilder.Append(" INNER JOIN inv_detalle_transaccion b ON a.id_transaccion = b.id_transaccion");
                strBuilder.Append(" WHERE t.codigo IN('200', '211', '202') AND");
                // Each window's bounds are written as literals, and the end is the day after
                // fechaHasta, used as an exclusive limit.
                strBuilder.Append(" a.fecha_transaccion >= CONVERT(DATETIME2, '" + fechaDesde.ToString("yyyy-MM-dd") + "') AND a.fecha_transaccion < CONVERT(DATETIME2, '" + fechaHasta.AddDays(1).ToString("yyyy-MM-dd") + "')");
                strBuilder.Append(" AND b.cantidad <> 0 AND e.nemonico IN('CRR')");
                // Inner rows are grouped per timestamp and sign. The outer query then adds them up
                // per PERIODOID, so several days of one month become one row.
                strBuilder.Append(" GROUP BY a.fecha_transaccion, t.signo");
            }
            // Rows are ordered by year and then by the year-month number, so the earliest window
            // comes first and months follow in order within each year.
            strBuilder.Append(" ) t GROUP BY t.PERIODOID, t.PERIODO, t.MES, t.ANIO, t.ORDEN ORDER BY t.ANIO, t.PERIODOID");
            AccesoDatos objAccesoDatos = new AccesoDatos();
            return objAccesoDatos.ejecutarQry(strBuilder.ToString()).Tables[0];
        }
    }
}
