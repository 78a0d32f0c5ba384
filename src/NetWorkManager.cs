using cn.bmob.api;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Groups thin wrappers over the Bmob SDK for querying, updating and creating rows and for
/// uploading files, plus a reachability check. Each call passes the caller's BmobUnity and callback
/// straight through, so results arrive only through those callbacks.
/// </summary>
public class NetWorkManager : NoMonoSingleton<NetWorkManager>  
{
    public Action<bool> network_state_action { get; set; }

    public void SearchNetWork(Action<bool> search_action)
    {
        // WebCrawler reports true unless Unity says the internet is not reachable, and the
        // callback runs synchronously.
        WebCrawler webcrawler = new WebCrawler();
        webcrawler.Execute(search_action);
    }

    internal void QueryData<T>(BmobUnity bmob, string table_name, string field, object value,BmobCallback<QueryCallbackData<T>> querycallback,int type=0) where T:BmobTable
    {
        BmobQuery query = new BmobQuery();
        query.Count();
        // Type 0 matches rows whose field equals value, and type 1 matches rows where the field
        // exists. Any other type adds no filter, and value is used only for type 0.
        if (type == 0)
        {
            query.WhereEqualTo(field, value);
        }
        else if(type==1)
        {
            query.WhereExists(field);
        }
        bmob.Find<T>(table_name, query, querycallback);
    }

    internal void UpdateData<T>(BmobUnity bmob, string table_name, string objectId, T data, BmobCallback<UpdateCallbackData> updatecallback) where T: BmobTable
    {
        bmob.Update(table_name, objectId, data, updatecallback);
    }

    internal void InsetData<T>(BmobUnity bmob, string table_name, T data, BmobCallback<CreateCallbackData> createcallback) where T : BmobTable
    {
        bmob.Create(table_name, data, createcallback);
    }

    internal void Uploadfile(BmobUnity bmob, string localpath, BmobCallback<UploadCallbackData> uploadcallback)
    {
        bmob.FileUpload(localpath, uploadcallback);
    }
}
