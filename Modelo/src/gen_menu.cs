/*
 * Holds one menu entry with its name, code, action and route. A nullable parent key and two
 * navigation properties of the same type join entries into a tree: gen_menu1 is a collection and
 * gen_menu2 a single reference.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_menu
    {
        public gen_menu()
        {
            // Starting gen_menu1 empty lets code walk an entry's children without a null check.
            this.gen_menu1 = new HashSet<gen_menu>();
        }
    
        /// <summary>
        /// The key and the position fields are short, so each one can hold at most 32767.
        /// </summary>
        public short id_menu { get; set; }
        public Nullable<short> id_padre { get; set; }
        public Nullable<short> nivel { get; set; }
        public string nombre { get; set; }
        public string codigo { get; set; }
        public bool es_agrupador { get; set; }
        public short izquierda { get; set; }
        public short derecha { get; set; }
        public short orden { get; set; }
        public string accion { get; set; }
        public string ruta { get; set; }
    
        public virtual ICollection<gen_menu> gen_menu1 { get; set; }
        public virtual gen_menu gen_menu2 { get; set; }
    }
}
