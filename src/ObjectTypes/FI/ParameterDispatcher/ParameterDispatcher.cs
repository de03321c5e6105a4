/*
 * Keeps the navigator object of one IED, given at construction and never replaced, as the
 * dispatcher's only state.
 */
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;

namespace DRAVEVIO.PCM.ObjectTypes.FI.ParameterDispatcher
{
    /// <summary>
    /// Parameter dispatcher of one IED.
    /// </summary>
    public class ParameterDispatcher : IPCMParameterDispatcher
    {
        private readonly IPCMNavigatorStructureObject nso;

        public ParameterDispatcher(IPCMNavigatorStructureObject nso)
        {
            this.nso = nso;
        }
    }
}
