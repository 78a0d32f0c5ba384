// Stand-in for the Bmob backend SDK's client component and its cloud service (cn.bmob.api.BmobUnity): rows and files are kept on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace cn.bmob.api
{
    // Each table is one JSON file (an array of rows) in the folder RALSARIO_BMOB names, default
    // <temp>/ralsario-bmob; uploaded files go to its "files" folder. As with the SDK, each answer
    // comes back through the callback on a later frame.
    public class BmobUnity : MonoBehaviour
    {
        static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("RALSARIO_BMOB");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "ralsario-bmob");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        static string TablePath(string table)
        {
            return Path.Combine(Folder, table + ".json");
        }

        static JArray LoadTable(string table)
        {
            string path = TablePath(table);
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public void Find<T>(string tablename, BmobQuery query, BmobCallback<QueryCallbackData<T>> callback) where T : BmobTable
        {
            Request(callback, () =>
            {
                QueryCallbackData<T> data = new QueryCallbackData<T> { results = new List<T>() };
                foreach (JObject row in LoadTable(tablename).Children<JObject>())
                {
                    if (query.conditions.TrueForAll(condition => condition(row)))
                    {
                        T item = Activator.CreateInstance<T>();
                        item.readFields(new BmobInput(row));
                        data.results.Add(item);
                    }
                }
                return data;
            });
        }

        public void Create(string tablename, BmobTable data, BmobCallback<CreateCallbackData> callback)
        {
            Request(callback, () =>
            {
                JArray rows = LoadTable(tablename);
                BmobOutput output = new BmobOutput();
                data.write(output, true);
                // Ids here are the row count plus one written in ten digits, so a table of three
                // rows gives its new row 0000000004, whereas the Bmob cloud issues its own ids.
                CreateCallbackData resp = new CreateCallbackData { objectId = (rows.Count + 1).ToString("D10"), createdAt = Now() };
                output.row["objectId"] = resp.objectId;
                output.row["createdAt"] = resp.createdAt;
                output.row["updatedAt"] = resp.createdAt;
                rows.Add(output.row);
                File.WriteAllText(TablePath(tablename), rows.ToString());
                return resp;
            });
        }

        public void Update(string tablename, string objectId, BmobTable data, BmobCallback<UpdateCallbackData> callback)
        {
            Request(callback, () =>
            {
                JArray rows = LoadTable(tablename);
                JObject row = rows.Children<JObject>().FirstOrDefault(r => (string)r["objectId"] == objectId);
                if (row == null)
                    throw new BmobException("object not found for " + objectId);
                BmobOutput output = new BmobOutput();
                data.write(output, false);
                row.Merge(output.row);
                UpdateCallbackData resp = new UpdateCallbackData { updatedAt = Now() };
                row["updatedAt"] = resp.updatedAt;
                File.WriteAllText(TablePath(tablename), rows.ToString());
                return resp;
            });
        }

        // The copy keeps the file's name (numbered when taken); its url is a file:// URL WWW reads.
        public void FileUpload(string localPath, BmobCallback<UploadCallbackData> callback)
        {
            Request(callback, () =>
            {
                string name = Path.GetFileName(localPath);
                string dir = Path.Combine(Folder, "files");
                Directory.CreateDirectory(dir);
                string target = Path.Combine(dir, name);
                for (int i = 1; File.Exists(target); i++)
                    target = Path.Combine(dir, i + "_" + name);
                File.Copy(localPath, target);
                return new UploadCallbackData { filename = name, url = "file://" + Path.GetFullPath(target) };
            });
        }

        void Request<T>(BmobCallback<T> callback, Func<T> work)
        {
            StartCoroutine(Answer(callback, work));
        }

        IEnumerator Answer<T>(BmobCallback<T> callback, Func<T> work)
        {
            yield return null;
            T resp = default(T);
            BmobException error = null;
            try
            {
                resp = work();
            }
            catch (Exception e)
            {
                error = e as BmobException ?? new BmobException(e.Message);
            }
            callback(resp, error);
        }
    }
}
