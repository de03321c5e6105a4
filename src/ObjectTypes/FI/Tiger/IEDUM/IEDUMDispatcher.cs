using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IEDUM
{
    /// <summary>
    /// IED update manager dispatcher of the REM615 object type.
    /// </summary>
    public class IEDUMDispatcher : IIEDUMDispatcher
    {
    }

    /// <summary>
    /// IED update manager type data broker of the REM615 object type.
    /// </summary>
    public class IEDUMTypeDataBroker : IIEDUMTypeDataBroker
    {
    }
}
