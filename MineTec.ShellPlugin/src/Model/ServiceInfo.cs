/*
 * Plain data holder for a service key, URL, creation time and current-service flag.
 */
using System;

namespace MineTec.ShellPlugin.Model
{
    public class ServiceInfo
    {
        public string KeyId { get; set; }

        public string UseUrl { get; set; }

        public DateTime CreateTime { get; set; }


        public bool IsCurrent { get; set; }
    }
}
