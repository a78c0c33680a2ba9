/*
 * Defines the fixed set of navigation orders, each a code with a display name. The private
 * constructor makes NavOrderList's three entries the only instances; the lefttoright code is also
 * PlayLibrary's default NavOrder.
 */
using System.Collections.Generic;

namespace MileNor.Core.PlayEditing
{
    public class NavOrderItem
    {
        private NavOrderItem(string code, string name)
        {
            Name = name;
            Code = code;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public static IEnumerable<NavOrderItem> NavOrderList = new List<NavOrderItem>()
        {
            new NavOrderItem("lefttoright", "Left to Right"),       
            new NavOrderItem("righttoleft", "Right to Left"),
            new NavOrderItem("navigation", "Diagram Navigation")
        };
    }
}
