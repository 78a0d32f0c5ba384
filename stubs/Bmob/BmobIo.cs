// Stand-in for the Bmob backend SDK's table, query and field reader/writer types (cn.bmob.io), for running the scripts without the SDK.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace cn.bmob.io
{
    // A row type: the SDK fills it with readFields and serialises it with write.
    public class BmobTable
    {
        public virtual void readFields(BmobInput input)
        {
        }

        public virtual void write(BmobOutput output, bool all)
        {
        }
    }

    public class BmobInput
    {
        internal readonly JObject row;

        internal BmobInput(JObject row)
        {
            this.row = row;
        }

        public string getString(string name)
        {
            return (string)row[name];
        }
    }

    public class BmobOutput
    {
        internal readonly JObject row = new JObject();

        public void Put<T>(string name, T value)
        {
            row[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }
    }

    public class BmobQuery
    {
        internal readonly List<System.Func<JObject, bool>> conditions = new List<System.Func<JObject, bool>>();

        // Asks the server for the row count as well; nothing here reads it, the rows come back as usual.
        public BmobQuery Count()
        {
            return this;
        }

        public BmobQuery WhereEqualTo(string column, object value)
        {
            JToken wanted = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            conditions.Add(row => JToken.DeepEquals(row[column] ?? JValue.CreateNull(), wanted));
            return this;
        }

        public BmobQuery WhereExists(string column)
        {
            conditions.Add(row => row[column] != null && row[column].Type != JTokenType.Null);
            return this;
        }
    }
}
