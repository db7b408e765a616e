/*
 * WCF service contract with one operation that takes a request type and some text and returns a
 * string.
 */
using System.ServiceModel;
using AnswerCloudKnownObjects.enums;

namespace AnswerCloudKnownObjects.Interfaces
{
    [ServiceContract]
    public interface IAnswerCloudServer
    {
        [OperationContract]
        string GetServiceData(RequestType requestType, string data);
    }
}
