/*
 * Describes a survey and turns its flat module and page data into nested arrays. The modules of
 * page p are read from modules[p + 1]. createSectionPageModelArray calls createSectionPageArray to
 * group pages_array by section and getPageModulesArray to make modules a jagged array, then
 * combines the two results. getModulesArray instead drops the leading list. These methods do no
 * null checks, so extra, section_extra, modules and pages_array must be filled before the methods
 * that read them are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterApp.@static.Models;
using Newtonsoft.Json;

namespace MasterApp
{
    public class SurveyModel
    {
        public int id { get; set; }
        public bool isDemoModel { get; set; } = false;
        public string hash { get; set; }
        public int uid { get; set; }
        public string title { get; set; }
        public string text { get; set; }
        public int num_modules { get; set; }
        public int num_pages { get; set; }
        public int num_sections { get; set; }
        public string created { get; set; }
        public int deleted { get; set; }
        public int active { get; set; }
        public string password { get; set; }
        public int hidden { get; set; }

        public string pages_hidden { get; set; }
        public string page_names { get; set; }
        public string section_names { get; set; }
        public string section_textes { get; set; }
        public string page_sections { get; set; }
        public string page_images { get; set; }

        /// <summary>
        /// These arrays are separate from the string fields above; nothing in this class fills them
        /// from the strings.
        /// </summary>
        public int[] pages_hidden_array { get; set; }
        public string[] page_names_array { get; set; }
        public string[] section_names_array { get; set; }
        public string[] section_textes_array { get; set; }
        public string[] page_images_array { get; set; }
        public int[] page_sections_array { get; set; }
        /// <summary>
        /// Read by createSectionPageArray, which expects the entries ordered by section and uses
        /// each entry's page number to find its modules.
        /// </summary>
        public PageModel[] pages_array { get; set; }

        public SurveyExtra extra { get; set; }
        /// <summary>
        /// Searched by getSurveySectionExtraWithID through each entry's index.
        /// </summary>
        public SurveySectionExtra[] section_extra { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue, never null.
        /// </summary>
        public DateTime deletedLocally { get; set; }
        public DateTime timing_start_date { get; set; }

        /// <summary>
        /// Json.NET reads and writes this property through ModuleConverter instead of its default
        /// handling of nested lists.
        /// </summary>
        [JsonConverter(typeof(ModuleConverter))]
        public List<List<ModuleModel>> modules { get; set; }
        public List<NavItemModel> navItems { get; set; }
        /// <summary>
        /// Assigned in this class only by setImageURL.
        /// </summary>
        public string imageURL { get; set; }

        public SurveyModel()
        {
            this.isDemoModel = false;
        }

        /// <summary>
        /// Copies the path at call time, so later changes to extra.survey_image_path do not reach
        /// imageURL; extra must be set first, or this throws NullReferenceException.
        /// </summary>
        public void setImageURL()
        {
            this.imageURL = this.extra.survey_image_path;
        }

        /// <summary>
        /// Scans section_extra in order and returns the first entry whose index equals id, or null
        /// if none matches; with duplicate indexes the earliest entry wins. A null section_extra
        /// makes the foreach throw.
        /// </summary>
        public SurveySectionExtra getSurveySectionExtraWithID(int id)
        {
            foreach(SurveySectionExtra s in this.section_extra)
            {
                if(s.index == id)
                {
                    return s;
                }
            }
            return null;
        }
        //ModuleModel[][] modules nicht nutzbar für Netzwerkverbindung
        public Array getModulesArray()
        {
            // Returns a System.Array whose elements are ModuleModel[] copies of every inner list
            // except the first, so result[i] comes from modules[i + 1]; with three lists the
            // result has two entries.
            var modArr = this.modules.ToArray();

            // Math.Max keeps the length at 0 for an empty modules list, where Length - 1 would be
            // -1 and the allocation would throw; the loop then does not run.
            Array arr = new Array[Math.Max(modArr.Length - 1, 0)];
            
            for(int i = 1; i < modArr.Length; i++)
            {
                arr.SetValue(((List<ModuleModel>)modArr.GetValue(i)).ToArray(), i - 1);
            }

            return arr;
        }

        public ModuleModel[][] getPageModulesArray()
        {
            // Unlike getModulesArray, this keeps index 0, so arr[k] mirrors modules[k].
            ModuleModel[][] arr = new ModuleModel[this.modules.Count][];

            Array modArr = this.modules.ToArray();

            for (int i = 0; i < arr.Length; i++)
            {
                // A null inner list makes the Count access below throw NullReferenceException.
                var listModArr = ((List<ModuleModel>)modArr.GetValue(i));
                arr[i] = new ModuleModel[listModArr.Count];
                for (int j = 0; j < arr[i].Length; j++)
                {
                    // Copies references only, so the ModuleModel objects stay shared with modules.
                    arr[i][j] = (ModuleModel)listModArr.ToArray().GetValue(j);
                }
            }

            return arr;
        }

        //pages array wird zu sections und pages array, Achtung!! wird nur für Page Mode benutzt da pro Seite die Section nocht mit angegeben ist, section wird jedes mal inkementell gefüllt, bzw. section inkrement
        public PageModel[][] createSectionPageArray()
        {
            // Groups pages_array into one array per section and relies on the pages being sorted
            // by ascending section. Trace with num_sections 3 and page sections 0, 0, 1, 2, 2: the
            // change to 1 stores the two section-0 pages in arr[0]. The change to 2 stores one
            // page in arr[1], and the final check stores the last two pages in arr[2].
            int ctSection = 0;
            List<PageModel> newPageArray = new List<PageModel>();
            // The length comes from num_sections, not from the pages, so num_sections must exceed
            // every section number that occurs.
            PageModel[][] arr = new PageModel[this.num_sections][];

            // Pre-filling keeps sections without pages from being null; with only sections 0 and 2
            // present, arr[1] stays this empty array.
            for (int j = 0; j < arr.Length; j++)
            {
                arr[j] = new PageModel[0];
            }

            // Holds the section number whose collected pages get stored when the section changes.
            int lastsection = 0;
            foreach (PageModel s in this.pages_array)
            {
                if(s.section != ctSection)
                {
                    lastsection = ctSection;
                    // Steps ctSection up to the new page's section, passing over section numbers
                    // that have no pages.
                    while (s.section != ctSection)
                    {
                        ctSection++;
                    }
                    // Skips storing when nothing was collected, which happens when the first
                    // page's section is above 0; arr[0] then stays empty.
                    if(newPageArray.ToArray().Length != 0)
                        arr[lastsection] = newPageArray.ToArray();
                    newPageArray.Clear();
                }
                newPageArray.Add(s);
            }
            // Stores the last group; if its section is num_sections or higher, the bound check
            // leaves those pages out.
            if(ctSection < this.num_sections && newPageArray.ToArray().Length != 0)
                arr[ctSection] = newPageArray.ToArray();

            return arr;
        }

        //modifiziert aktuelles Modules Array und setzt daten nach pageanzahl db index um
        public ModuleModel[][][] createSectionPageModelArray()
        {
            // Builds a [section][page][module] array: for section i and page position j, it copies
            // the modules of page arrSec[i][j].page from arrMod at that page number plus one. For
            // example, a section 0 holding pages 0 and 3 gets arrMod[1] and arrMod[4]. Every page
            // number must be below modules.Count - 1, or the lookup goes out of range.
            ModuleModel[][][] arrPageSecModel = new ModuleModel[this.num_sections][][];

            //Create PageArray that has sections separated
            PageModel[][] arrSec = createSectionPageArray();

            //Create ModelArray that has with duplicate pdf pages
            ModuleModel[][] arrMod = getPageModulesArray();

            // arrSec has num_sections entries, the same length as arrPageSecModel, so one index i
            // serves both.
            for (int i = 0; i < arrSec.Length; i++)
            {
                arrPageSecModel[i] = new ModuleModel[arrSec[i].Length][];

                for (int j = 0; j < arrSec[i].Length; j++)
                {
                    //+1 because modules has an empty array added in the begining!
                    int currLength = arrMod[arrSec[i][j].page + 1].Length;

                    // The new arrays hold the same ModuleModel references as modules, so changing
                    // a module object here also changes it there.
                    arrPageSecModel[i][j] = new ModuleModel[currLength];

                    for (int k = 0; k < currLength; k++)
                    {
                        arrPageSecModel[i][j][k] = arrMod[arrSec[i][j].page + 1][k];
                    }
                }
            }

            return arrPageSecModel;
        }
    }
}
