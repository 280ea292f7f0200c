/*
 * Subclass that adds nothing to Json_NameBase, so its JSON shape comes entirely from that base.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    public class AdminclassVo:Json_NameBase
    {
   
    }
 
}
