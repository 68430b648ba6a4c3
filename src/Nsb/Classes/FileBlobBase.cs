using System;
using jQueryApi;
using Awaiter;
using Yoshi.Classes;

namespace Nsb.Classes
{
    /// <summary>Reads and stores the blobs of the blob service, by partition key and row key.</summary>
    public class FileBlobBase
    {
        /// <summary>aw["Data"] gets the service's answer, aw["result"] the blob's text; a refusal fails the step.</summary>
        public static void RetrieveBlobStringAw(Await aw, string partitionKey, string rowKey)
        {
            jQuery.GetJSON(Uri.Scripts("blob/" + partitionKey + "/" + rowKey), d =>
            {
                aw["Data"] = d;
                aw["result"] = Type.GetField(d, "content");
                if (((PkgResult)d).result) aw.Done();
                else aw.Fail(new Exception(((PkgResult)d).msg));
            });
        }
        public static void StoreBlobStringAw(Await aw, string partitionKey, string rowKey, string content)
        {
            jQuery.Post(Uri.Scripts("blob/" + partitionKey + "/" + rowKey), content, d => aw.Done());
        }
    }
}
