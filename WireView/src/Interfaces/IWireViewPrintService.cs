/*
 * Contract for printing an SVG file through an IPC client, cancelling or cleaning up the job, and
 * reporting its task status.
 */
using com.bravarex.piwis.Ipc.Client;
using System.Threading.Tasks;

namespace com.bravarex.piwis.WireView.Interfaces
{
    public interface IWireViewPrintService
    {                
        void Print(string svgFilePath, string name, string content, IPCClient ipcClient);
        void CleanUp();
        void CancelPrint();
        TaskStatus PrintJobTaskStatus();
    }
}
