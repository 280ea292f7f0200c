/*
 * Declares an empty internal class with only a default constructor.
 */
namespace CommonHelper
{
    class SaveConfig
    {

        public SaveConfig()
        {
        }
    }
}
