/*
 * Per-player chest state; ChestModel reads startOpenTime when isOpening is true.
 */
using System;

namespace zaltanix.chests
{
    public class ChestDynamicModel
    {
        public string id;
        public string templateId;
        public bool isOpening;
        public int extraOpen;
        public DateTime startOpenTime;
    }
}
