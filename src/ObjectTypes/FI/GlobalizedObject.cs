using System.Resources;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    /// <summary>
    /// Base class of the object types: holds the plug-in's own localized strings.
    /// </summary>
    public class GlobalizedObject
    {
        protected static readonly ResourceManager resourceManager = new ResourceManager("DRAVEVIO.PCM.ObjectTypes.FI.Strings", typeof(GlobalizedObject).Assembly);
    }
}
