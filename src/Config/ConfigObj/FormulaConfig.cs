/*
 * Parses formula rows into a public static map keyed by Id. Each row carries an Icon, a Name and
 * up to four material-to-count pairs read from the MatN and NumN attributes. The map starts empty
 * rather than null, so lookups before Parse find nothing instead of failing.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class FormulaConfig
    {
        public int Id;
        /// <summary>
        /// Initializer default, overwritten by Parse with the Icon attribute, which becomes an
        /// empty string when absent.
        /// </summary>
        public string Icon = "B00";
        public string Name = string.Empty;

        /// <summary>
        /// Maps material id to required count; a pair is added only when both its MatN and NumN
        /// attributes are non-empty.
        /// </summary>
        public Dictionary<int, int> FormulaDic = new Dictionary<int, int>();

        public static readonly string urlKey = "FormulaConfig";

        public static Dictionary<int, FormulaConfig> FormulaConfigDic = new Dictionary<int, FormulaConfig>();
        public static void Parse(XmlNode node)
        {

            FormulaConfigDic = new Dictionary<int, FormulaConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        FormulaConfig item = new FormulaConfig();
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Icon = child.GetAttribute("Icon");
                        item.Name = child.GetAttribute("Name");
                        // Example: Mat1="5" Num1="2" adds 5→2, while Mat1 without Num1 skips the
                        // pair. Two slots naming the same material make Add throw.
                        if (!string.IsNullOrEmpty(child.GetAttribute("Mat1")) && !string.IsNullOrEmpty(child.GetAttribute("Num1")))
                        {
                            int mat1 = int.Parse(child.GetAttribute("Mat1"));
                            int num1 = int.Parse(child.GetAttribute("Num1"));
                            item.FormulaDic.Add(mat1, num1);
                        }
                        if (!string.IsNullOrEmpty(child.GetAttribute("Mat2")) && !string.IsNullOrEmpty(child.GetAttribute("Num2")))
                        {
                            int mat2 = int.Parse(child.GetAttribute("Mat2"));
                            int num2 = int.Parse(child.GetAttribute("Num2"));
                            item.FormulaDic.Add(mat2, num2);
                        }
                        if (!string.IsNullOrEmpty(child.GetAttribute("Mat3")) && !string.IsNullOrEmpty(child.GetAttribute("Num3")))
                        {
                            int mat3 = int.Parse(child.GetAttribute("Mat3"));
                            int num3 = int.Parse(child.GetAttribute("Num3"));
                            item.FormulaDic.Add(mat3, num3);
                        }
                        if (!string.IsNullOrEmpty(child.GetAttribute("Mat4")) && !string.IsNullOrEmpty(child.GetAttribute("Num4")))
                        {
                            int mat4 = int.Parse(child.GetAttribute("Mat4"));
                            int num4 = int.Parse(child.GetAttribute("Num4"));
                            item.FormulaDic.Add(mat4, num4);
                        }
                        // A duplicate formula Id throws here; rows before it stay in
                        // FormulaConfigDic because the new map was swapped in first.
                        FormulaConfigDic.Add(item.Id, item);
                    }
                }
            }
        }
    }
}
