/*
 * Holds nested string lists for categories; the constructor creates empty sub_1 and sub_2 lists,
 * while main and sub stay null until assigned.
 */
using System.Collections.Generic;

namespace MasterApp
{
    public class CategoryModel
    {
        public CategoryModel() {
            sub_1 = new List<List<string>>();
            sub_2 = new List<List<string>>();
        }
        public List<List<string>> main { get; set; }
        public List<List<string>> sub { get; set; }
        public List<List<string>> sub_1 { get; set; }
        public List<List<string>> sub_2 { get; set; }
    }
}
