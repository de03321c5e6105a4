// Stand-in for the separate Fault Record Tool that the REM615 "Fault records" verb opens:
// a window titled with the IED's caption that shows the two folders it was given.
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.FI.FaultRecordTool
{
    public class faultForm1 : Form
    {
        public faultForm1(IPCMNavigatorStructureObject nso, string descriptionDirectory, string languageDirectory)
        {
            Text = nso.Caption;
            Width = 600;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = descriptionDirectory + "\n" + languageDirectory });
        }
    }
}
