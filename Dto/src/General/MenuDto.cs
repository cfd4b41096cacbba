/*
 * Describes one menu entry: module, numeric id, optional parent id and level, name, codes,
 * grouping flag, left and right values, display order and route. PADREID and NIVEL are nullable,
 * so either may be absent.
 */
using System;

namespace Dto.General
{ 
    public  class MenuDto
    {
        public string MODULO { get; set; }
        public Int16 MENUID { get; set; }
        public Int16? PADREID { get; set; }
        public Int16? NIVEL { get; set; }
        public string NOMBRE { get; set; }
        public string CODIGO { get; set; }
        public bool INDAGRUPAMIENTO { get; set; }
        public Int16 IZQUIERDA { get; set; }
        public Int16 DERECHA { get; set; }
        public Int16 ORDEN { get; set; }
        public string ACCIONCODIGO { get; set; }
        public string RUTA { get; set; }
        
        

    }
}
