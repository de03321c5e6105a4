using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.CRW
{
    /// <summary>
    /// Transaction dispatcher of the REM615 object type.
    /// </summary>
    public class TransactionDispatcher : ITransactionDispatcher
    {
    }
}
