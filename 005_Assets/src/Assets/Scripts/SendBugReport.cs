using System.IO;
using Common.Operations.RequestAndResponse;
using Obravel.Logger;

/// <summary>Uploads the last log files (as Logger wrote them) with a message (UploadClientLogs).</summary>
public static class SendBugReport
{
    public static void SendBugReportOperation(string message, int filesCount)
    {
        var stream = new MemoryStream();
        foreach (var file in Logger.GetLastFileInfo(filesCount))
        {
            var bytes = File.ReadAllBytes(file.FullName);
            stream.Write(bytes, 0, bytes.Length);
        }
        Log.i("[SendBugReport] {0}: {1} bytes of logs", message, stream.Length);
        CustomNetwork.Operations.UploadClientLogsOp.SendRequest(
            response => Log.i("[SendBugReport] Logs uploaded"),
            new UploadClientLogsRequest(stream.ToArray(), message),
            code => Log.w("[SendBugReport] Upload failed {0}", code));
    }
}
