/*
 * Pairs a Dashboard with a separate Document list, both as public fields.
 */
using System.Collections.Generic;

namespace ZalreNix.Shared
{
    public class EmplData
    {
        public Dashboard dashboard;
        public List<Document> docs;
    }
}
