/*
 * Describes one survey module: its ids, texts, slug, page and rank, several flags kept as ints, an
 * extra object and its list of elements.
 */
using System.Collections.Generic;
using MasterApp.@static.Models;

namespace MasterApp
{
    public class ModuleModel
    {
        public int id { get; set; }
        public bool isDemoModel { get; set; }
        public string hash { get; set; }
        public int sid { get; set; }
        public string title { get; set; }
        public string text { get; set; }
        public string slug { get; set; }
        public int rank { get; set; }
        public int page { get; set; }
        public int showTitle { get; set; }
        public int required { get; set; }
        public int requiredAnswer { get; set; }
        public int requiredAnswerValue { get; set; }
        public int hidden { get; set; }
        public string extraText { get; set; }
        public int numElements { get; set; }
        public int bigSignature { get; set; }

        public ModuleExtra extra { get; set; }
        /// <summary>
        /// Null unless assigned, because the constructor sets only isDemoModel.
        /// </summary>
        public List<ElementsModel> elements { get; set; }

        /// <summary>
        /// Members take implicit values in order, from NONE as 0 to PRINTSHARE as 12, so inserting
        /// a member shifts every later value.
        /// </summary>
        public enum TransferMode
        {
            NONE,
            PRINT,
            SHARE,
            X,
            Y,
            Z,
            A,
            B,
            C,
            D,
            E,
            F,
            PRINTSHARE
        }

        public enum UpdateMode
        {
            DELETE,
            USER
        }

        public ModuleModel()
        {
            this.isDemoModel = false;
        }
    }
}
