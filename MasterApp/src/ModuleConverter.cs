using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace MasterApp
{
    /// <summary>
    /// Reads a survey's modules as one list and lays them out by their page numbers, one list per page
    /// after an empty leading list, so page p sits at index p + 1. Writes them back as one list.
    /// </summary>
    public class ModuleConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(List<List<ModuleModel>>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var pages = new List<List<ModuleModel>> { new List<ModuleModel>() };
            foreach (var module in serializer.Deserialize<List<ModuleModel>>(reader))
            {
                while (pages.Count < module.page + 2)
                {
                    pages.Add(new List<ModuleModel>());
                }
                pages[module.page + 1].Add(module);
            }
            return pages;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, ((List<List<ModuleModel>>)value).SelectMany(page => page).ToList());
        }
    }
}
