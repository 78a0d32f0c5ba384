/*
 * Thin wrappers over System.IO. The create and delete helpers check for existence first, so
 * creating an existing folder, or deleting a file or folder that isn't there, does nothing.
 */
using System.IO;

/// <summary>
/// 文件操作
/// </summary>
public class FileHelper : NoMonoSingleton<FileHelper>
{
    public bool isFileExist(string fullname)
    {
        return File.Exists(fullname);
    }

    public string GetstringFromFile(string fullname)
    {
        return File.ReadAllText(fullname);
    }

    public void CreateFolder(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// 删除文件夹以及里面的全部内容
    /// </summary>
    public void DelectDir(string path)
    {
        if (Directory.Exists(path))
        {
            // The recursive flag removes all files and subfolders along with the folder.
            Directory.Delete(path, true);
        }
    }

    public void Delefile(string fullname)
    {
        if (File.Exists(fullname))
        {
            File.Delete(fullname);
        }
    }
}
