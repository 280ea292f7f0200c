/*
 * Paging fields shared by paged responses and inherited by Json_QueryBillNotUsedContent. Each
 * value is stored as received, and nothing ties the fields to each other or checks their ranges.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model {
    /// <summary>
    /// Plain JSON-mapped values that hold no logic of their own.
    /// </summary>
    public class PageInfo {

        private int size;

        [JsonProperty("size")]
        public int Size {
            set { this.size = value; }
            get { return this.size; }
        }

        private int number;

        [JsonProperty("number")]
        public int Number {
            set { this.number = value; }
            get { return this.number; }
        }


        /// <summary>
        /// The field is lowercase but maps to the camel-case JSON key "totalPages".
        /// </summary>
        private int totalpages;

        [JsonProperty("totalPages")]
        public int TotalPages {
            set { this.totalpages = value; }
            get { return this.totalpages; }
        }

        /// <summary>
        /// First and firstPage, like last and lastPage, are separate keys and separate values;
        /// nothing keeps each pair in agreement.
        /// </summary>
        private bool last;

        [JsonProperty("last")]
        public bool Last {
            set { this.last = value; }
            get { return this.last; }
        }

        private bool first;

        [JsonProperty("first")]
        public bool First {
            set { this.first = value; }
            get { return this.first; }
        }

        private bool firstPage;

        [JsonProperty("firstPage")]
        public bool FirstPage {
            set { this.firstPage = value; }
            get { return this.firstPage; }
        }

        private bool lastPage;

        [JsonProperty("lastPage")]
        public bool LastPage {
            set { this.lastPage = value; }
            get { return this.lastPage; }
        }

        /// <summary>
        /// Not derived from Size or from the length of any content list.
        /// </summary>
        private int numberOfElements;

        [JsonProperty("numberOfElements")]
        public int NumberOfElements {
            set { this.numberOfElements = value; }
            get { return this.numberOfElements; }
        }

        private int totalElements;

        [JsonProperty("totalElements")]
        public int TotalElements {
            set { this.totalElements = value; }
            get { return this.totalElements; }
        }
    }
}
