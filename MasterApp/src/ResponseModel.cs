/*
 * Models a server reply: an error code and message plus optional payloads such as surveys,
 * modules, navigation items, access flags, a result and categories; any payload not set stays
 * null.
 */
using System.Collections.Generic;
using MasterApp.@static.Models;

namespace MasterApp
{
    public class ResponseModel
    {
        public int error { get; set; }
        public string message { get; set; }

        public List<SurveyModel> surveys { get; set; }
        public SurveyModel survey { get; set; }
        public List<List<ModuleModel>> modules { get; set; }
        public List<NavItemModel> navItems { get; set; }

        public bool differentIDs { get; set; }
        public bool access_granted { get; set; }

        public ResultModel result { get; set; }
        public CategoryModel categories { get; set; }
    }
}
