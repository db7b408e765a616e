/*
 * Kinds of request the service accepts; Classifier is the only one.
 */
namespace AnswerCloudKnownObjects.enums
{
    public enum RequestType
    {
        Classifier
    }
}
