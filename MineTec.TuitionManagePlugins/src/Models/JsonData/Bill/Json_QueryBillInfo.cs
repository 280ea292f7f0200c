/*
 * Newtonsoft.Json models for a bill query response: an envelope of message, status and a result
 * list of BillInfo. Each BillInfo carries groups of numbers in BillNumberInfoVOList items, with a
 * prefix, unused numbers and note identifiers. The JsonProperty names must match the JSON keys
 * exactly; the C# property names can change freely.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill {
   public class Json_QueryBillInfo {
        /// <summary>
        /// Typed object so any JSON value, including null, a string or an object, deserializes
        /// without error.
        /// </summary>
        private object message;
        private int status;
        private List<BillInfo> result;

        [JsonProperty("message")]
        public object Message {
            get { return message; }
            set { message = value; }
        }

        [JsonProperty("status")]
        public int Status {
            get { return status; }
            set { status = value; }
        }

        [JsonProperty("result")]
        public List<BillInfo> Result {
            get { return result; }
            set { result = value; }
        }
    }

    public class BillInfo {
        private string id;
        private string name;
        /// <summary>
        /// Declared as an interface; Newtonsoft fills it with a List of the element type.
        /// </summary>
        private IList<BillNumberInfoVOList> billNumberInfoVOList;

        [JsonProperty("id")]
        public string Id {
            get { return id; }
            set { id = value; }
        }

        [JsonProperty("name")]
        public string Name {
            get { return name; }
            set { name = value; }
        }

        [JsonProperty("billNumberInfoVOList")]
        public IList<BillNumberInfoVOList> BillNumberInfoVOList {
            get { return billNumberInfoVOList; }
            set { billNumberInfoVOList = value; }
        }
    }

    /// <summary>
    /// One group of numbers within a bill, despite the list-like class name.
    /// </summary>
    public class BillNumberInfoVOList {
        /// <summary>
        /// Numbers are kept as strings, which preserves leading zeros.
        /// </summary>
        private List<string> number;
        private string prefix;
        /// <summary>
        /// A single string rather than a list, so it holds whatever text form the JSON sends.
        /// </summary>
        private string notUseNumber;
        private string noteId;
        private string noteName;

        [JsonProperty("number")]
        public List<string> Number {
            get { return number; }
            set { number = value; }
        }

        [JsonProperty("prefix")]
        public string Prefix {
            get { return prefix; }
            set { prefix = value; }
        }

        [JsonProperty("notUseNumber")]
        public string NotUseNumber {
            get { return notUseNumber; }
            set { notUseNumber = value; }
        }

        [JsonProperty("noteId")]
        public string NoteId {
            get { return noteId; }
            set { noteId = value; }
        }

        [JsonProperty("noteName")]
        public string NoteName {
            get { return noteName; }
            set { noteName = value; }
        }
    }
}
