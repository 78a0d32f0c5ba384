// Stand-in for the Bmob backend SDK's callback, response, exception and json types (cn.bmob.http/response/exception/json).
using System.Collections.Generic;

namespace cn.bmob.http
{
    public delegate void BmobCallback<T>(T resp, cn.bmob.exception.BmobException exception);
}

namespace cn.bmob.exception
{
    public class BmobException : System.Exception
    {
        public BmobException(string message) : base(message)
        {
        }
    }
}

namespace cn.bmob.response
{
    public class QueryCallbackData<T>
    {
        public List<T> results;
    }

    public class CreateCallbackData
    {
        public string objectId;
        public string createdAt;
    }

    public class UpdateCallbackData
    {
        public string updatedAt;
    }

    public class UploadCallbackData
    {
        public string filename;
        public string url;
    }
}

namespace cn.bmob.json
{
    // Only imported by the scripts.
    static class JsonAdapter
    {
    }
}
