// Stand-in for the model class of the auto-complete text box library: an entry with the text shown
// and the id it stands for.
namespace AutoCompleteTextBox.Model
{
    /// <summary>
    /// 自动完成的一项
    /// </summary>
    public class AutoCompleteEntry
    {
        public AutoCompleteEntry(string displayName, string id)
        {
            DisplayName = displayName;
            Id = id;
        }

        public string DisplayName { get; }

        public string Id { get; }
    }
}
