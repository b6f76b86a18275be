/*
 * Plain metadata for a file: creation time, type, description and receiver ID.
 */
using System;

namespace ZalreNix.Shared
{
    public class Filedata
    {
        public DateTime created { get; set; }
        public string type { get; set; }
        public string description {get; set; }
        public string receiverID { get; set; } 
    }
}
