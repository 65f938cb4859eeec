/*
 * Static UTF-8 text file helpers that report failure through return values and error logs rather
 * than by throwing. Writes create or overwrite the whole file. The two-argument WriteFile,
 * ReadFile and DeleteFile resolve the name under Application.persistentDataPath, while the
 * three-argument WriteFile joins FilePath and FileName exactly as given.
 */
using UnityEngine;
using System.IO;
using System.Text;
using UnityEngine.UI;

/// <summary>
/// 文件相关
/// </summary>
public class FileUtils
{
    /// <summary>
    /// 写入文件
    /// </summary>
    public static bool WriteFile(string FilePath, string FileName, string Text)
    {
        try
        {
            //创建文件
            using (FileStream fs = File.Create(FilePath + FileName))
            {
                // Encoding.UTF8 writes a byte-order mark at the start of a new stream, and the
                // UTF-8 StreamReader in ReadFile detects and skips it.
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception streamEx)
        {
            Debug.LogError(streamEx.ToString());
            return false;
        }

        return true;
    }

    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            //创建文件
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception streamEx)
        {
            Debug.LogError(streamEx.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// 读取文件 文件名
    /// </summary>
    public static string ReadFile(string FileName)
    {
        string filePath = Application.persistentDataPath + "//" + FileName;

        Debug.Log("存储路径: " + filePath);

        // A missing file, a failed read and an empty file all return string.Empty, so callers
        // cannot tell these cases apart from the result.
        if (!File.Exists(filePath))
        {
            return string.Empty;
        }

        string text = string.Empty;

        //读取文件的正文
        try
        {
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception streamEx)
        {
            Debug.LogError(streamEx.ToString());
            return string.Empty;
        }
        return text;
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    public static void DeleteFile(string FileName)
    {
        string filePath = Application.persistentDataPath + "/" + FileName;

        // Deleting a file that does not exist does nothing and logs nothing.
        if (!File.Exists(filePath))
        {
            return;
        }

        try
        {
            File.Delete(filePath);
        }
        catch (System.Exception streamEx)
        {
            Debug.LogError(streamEx.ToString());
        }
    }
}
