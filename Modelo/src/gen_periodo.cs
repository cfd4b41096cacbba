/*
 * Describes one period of a module by year, month number, month name and start and end dates. It
 * points to a module catalog entry. It is the parent of per-company period rows, bank account and
 * bank balance rows, third-party-type balances and warehouse item rows for that period. Audit
 * fields and a deleted flag follow the same pattern as the other entities.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_periodo
    {
        /// <summary>
        /// All five collections start empty, so a new period can take child rows before it is saved
        /// and can be read without null checks.
        /// </summary>
        public gen_periodo()
        {
            this.bco_cuenta_bancaria_periodo = new HashSet<bco_cuenta_bancaria_periodo>();
            this.bco_saldo_cuenta_banco_periodo = new HashSet<bco_saldo_cuenta_banco_periodo>();
            this.gen_periodo_empresa = new HashSet<gen_periodo_empresa>();
            this.gen_saldo_tipo_tercero_periodo = new HashSet<gen_saldo_tipo_tercero_periodo>();
            this.inv_item_bodega_periodo = new HashSet<inv_item_bodega_periodo>();
        }
    
        public long id_periodo { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_modulo { get; set; }
        /// <summary>
        /// The year, month fields and dates are stored separately. Changing one does not update the
        /// others, so code that moves a period to another month must set all of them together.
        /// </summary>
        public int anio { get; set; }
        public int codigo_mes { get; set; }
        public string nombre_mes { get; set; }
        /// <summary>
        /// Both bounds are non-nullable DateTime values, so an unset bound reads as
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime fecha_inicio { get; set; }
        public System.DateTime fecha_fin { get; set; }
    
        public virtual ICollection<bco_cuenta_bancaria_periodo> bco_cuenta_bancaria_periodo { get; set; }
        public virtual ICollection<bco_saldo_cuenta_banco_periodo> bco_saldo_cuenta_banco_periodo { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_modulo { get; set; }
        public virtual ICollection<gen_periodo_empresa> gen_periodo_empresa { get; set; }
        public virtual ICollection<gen_saldo_tipo_tercero_periodo> gen_saldo_tipo_tercero_periodo { get; set; }
        public virtual ICollection<inv_item_bodega_periodo> inv_item_bodega_periodo { get; set; }
    }
}
