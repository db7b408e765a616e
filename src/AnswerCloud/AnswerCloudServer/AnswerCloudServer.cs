/*
 * Implements the service contract by forwarding each call, through reflection, to
 * AnswerCloudService.GetServiceData in whichever logic file is newest when the call arrives.
 */
using AnswerCloudKnownObjects.enums;
using AnswerCloudKnownObjects.Interfaces;
using AnswerCloudServer.DynamicUpdate;

namespace AnswerCloudServer
{
    public class AnswerCloudServer : IAnswerCloudServer
    {
        public string GetServiceData(RequestType requestType, string data)
        {
            return (string)DynamicInvoke.InvokeMethod(DynamicInvoke.LastLoadedAssemblyName, "AnswerCloudService", "GetServiceData", new object[] { requestType, data });
        }
    }
}
