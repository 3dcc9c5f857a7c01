/*
 * Groups one load run's data: a loadContent flag, the content definitions and patch resources
 * still waiting to load, and ContentManager's progress, completion and error callbacks.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class LoadState
    {
        public bool loadContent;
        public List<ContentDef> waitLoadContentList;
        public List<PatchConfig.PatchContentResourceDef> waitLoadResourceList;
        public ContentManager.handleProgress notifyLoadProgress;
        public ContentManager.handleComplete notifyLoadComplete;
        public ContentManager.handleError notifyLoadError;
    }
}
