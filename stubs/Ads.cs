// Stands in for the video ad / offerwall service: there is no offerwall here.
using System;

namespace zaltanix.video
{
    public class VideoAdSystem
    {
        public bool ShowOfferwall(Action onOpen, Action onClose)
        {
            return false;
        }
    }
}
