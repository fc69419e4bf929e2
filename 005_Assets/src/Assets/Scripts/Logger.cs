/*
 * Writes log lines to per-day files and forwards i, w and e calls to Log. WriteInfo builds a
 * header with the time, the level tag, and the current hero and funds; WriteToFile then
 * rate-limits the line, passes it through RSAEncryptor.EncryptText and appends the bytes to a
 * dated file under the persistent data folder. The first write creates a Logger object if none
 * exists. That object survives scene loads, trims old files to the newest ten, initializes the
 * encryptor, and records scene loads, pause and resume, and Photon room events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Common.Types;
using System.Security.Cryptography;
using Obravel.Logger;

public class Logger : Photon.MonoBehaviour
{
	
	private const int maxLogInRow = 10;
	private const float maxTimeInRow = 0.1f;
	
	public static bool LogToConsole = false;
	
	private static Logger logger;
	
	private static float lastLogTime;
	private static int logInRow;
	
	private static string pathToLogFolder
	{
        get
        {
            return Application.persistentDataPath + "/Logs";
        }
	}
	
	private void Awake()
	{
		// When the static logger is already set, this instance removes its whole GameObject and
		// skips the rest of setup.
		if (logger != null)
		{	// check for another Logger instance
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		List<FileInfo> sortedFiles = SortedFiles();
		// Keeps only the ten newest files; maxLogInRow serves as the file limit here as well.
		if (sortedFiles.Count > maxLogInRow)
		{
			DeleteAfter(maxLogInRow);
		}

        RSAEncryptor.Init();
	}
	
	/// <summary>
	/// Sorts files newest first by creation time. A missing folder is created and an empty list is
	/// returned, and if creation is refused the error is logged and the list is still empty.
	/// </summary>
	private static List<FileInfo> SortedFiles() 
	{
		Log.i("[Logger] SortedFiles pathToLogFolder {0}", pathToLogFolder);
		DirectoryInfo dir = new DirectoryInfo(pathToLogFolder);
		List<FileInfo> sortedFiles = new List<FileInfo>();
		if (!dir.Exists)
		{
			try 
			{
				dir.Create();
			}
			catch (UnauthorizedAccessException ex) 
			{
				Log.e("UnauthorizedAccessException {0}", ex.ToString());
			}	
			return sortedFiles;
		}
		sortedFiles.AddRange(dir.GetFiles());
		
		sortedFiles.Sort(delegate(FileInfo info1, FileInfo info2) 
		{
			return info1.CreationTime == info2.CreationTime ? 0 : info1.CreationTime > info2.CreationTime ? -1 : 1;
		});	
		return sortedFiles;
	}
	
	#region Public methods
	
	public static void WriteInfo(LevelType levelType, LogOperation operation, string message, params object[] param)
	{
		StringBuilder sb = InitMessage(levelType);
		if (operation != LogOperation.NONE)
		{
			sb.Append(operation.Symbol()).Append(" ");
		}
		sb.AppendFormat(message, param);
		
		WriteToFile(sb.ToString());
	}

	public static void i(string format, params object[] param) { Log.i(format, param); }
	public static void w(string format, params object[] param) { Log.w(format, param); }
	public static void e(string format, params object[] param) { Log.e(format, param); }
	
	#endregion
	
	#region Public static methods
	
	/// <summary>
	/// Returns the n newest files, or all of them when there are fewer than n.
	/// </summary>
	public static List<FileInfo> GetLastFileInfo(int n)
	{
		List<FileInfo> files = SortedFiles();
		if (files.Count > n)
		{
			files.RemoveRange(n, files.Count - n);
		}
		return files;
	}
	
	/// <summary>
	/// Deletes from the oldest end down to index n, keeping the n newest. With 13 files and n of
	/// 10, indices 12, 11 and 10 are deleted.
	/// </summary>
	public static void DeleteAfter(int n) 
	{
		List<FileInfo> sortedFiles = SortedFiles();
		if (sortedFiles.Count > n)
		{
			for (int i = sortedFiles.Count - 1; i >= n; --i)
			{
				File.Delete(sortedFiles[i].FullName);
			}
		}
	}
	
	#endregion
	
	#region Private static methods
	
	private static StringBuilder InitMessage(LevelType levelType)
	{
		CheckLogger();
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("[{0}] {1} ", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), levelType.Type());
		
		// The hero part is added only when a current hero exists: name, id, gold, crystal and
		// teeth, then the first letter of GameType, the level and the experience.
		HeroView hero = AccountState.CurrentHero;
		if (hero != null)
		{
			sb.AppendFormat("{0} <{1}, {2}, {3}, {4}> ({5}, {6}, {7}) ", 
			                hero.AccountName, 
			                hero.AccountId,
			                AccountState.UserInfo.Funds.Gold,
			                AccountState.UserInfo.Funds.Crystal,
			                AccountState.UserInfo.Funds.Teeth,
			                hero.Type.GameType().Substring(0,1), 
			                hero.Level, 
			                hero.Exp
			);
		}
		return sb;
	}

    private static void WriteToFile(string logText)
    {
        if (IsTooOftenLog())
        {
            return;
        }

        const FileMode fileMode = FileMode.Append;
        string fileName = GenerateFileName();
        try
        {
            // Each line, with its CRLF, goes through EncryptText on its own and is appended as a
            // separate block. Because this runs before the console echo, an exception here also
            // skips the echo.
            byte[] encryptedData = RSAEncryptor.EncryptText(logText + "\r\n");

            if (LogToConsole)
            {
                Log.i(logText);
            }

            // FileMode.Append creates the day's file if it does not exist.
            using (FileStream fs = new FileStream(Path(fileName), fileMode))
            {
                fs.Write(encryptedData, 0, encryptedData.Length);
            }
        }
        catch (Exception e)
        {
            Log.e("Write Log to file exception {0}", e);
        }
    }

    /// <summary>
    /// Counts calls that arrive within 0.1 s of the previous one, and a longer gap resets the count
    /// to 0. In a tight burst the first call sets 0, calls two to eleven reach 1 to 10 and are
    /// written, and the twelfth reaches 11 and is dropped. lastLogTime advances even for dropped
    /// calls, so a steady burst stays silenced until a 0.1 s pause.
    /// </summary>
    private static bool IsTooOftenLog()
    {
        if (Time.time - lastLogTime < maxTimeInRow)
        {
            logInRow++;
        }
        else
        {
            logInRow = 0;
        }
        lastLogTime = Time.time;
        return logInRow > maxLogInRow;
    }

	private static string Path(string fileName)
	{
		return pathToLogFolder + "/" + fileName + ".txt";
	}
	
	private static string GenerateFileName() 
	{
		// Produces one file per calendar day, so all writes on the same date append to the same
		// Log#MM-dd-yyyy.txt.
		return "Log#" + DateTime.Now.ToString("MM-dd-yyyy");
	}
	
	#endregion
	
	#region SendLogInfoToServer

	private void OnLevelWasLoaded(int level)
	{
		// Unity calls this after each scene load.
		WriteInfo(LevelType.APP, LogOperation.NONE, "SCENE ENTER {0}.", Application.loadedLevelName);
	}

	private void OnApplicationPause(bool sleep)
	{
		WriteInfo(0, 0, sleep ? "GAME SLEEP." : "GAME WAKE UP.");
	}

	private void OnCreatedRoom()
	{
		// Photon calls the room and disconnect handlers below on this Photon.MonoBehaviour.
		WriteInfo(LevelType.NET, LogOperation.NONE, "CREATE ROOM {0}.", PhotonNetwork.room.name);
	}

	private void OnJoinedRoom()
	{
		WriteInfo(LevelType.NET, LogOperation.NONE, "JOIN ROOM {0}.", PhotonNetwork.room.name);
	}

	private void OnDisconnectedFromPhoton()
	{
		WriteInfo(LevelType.NET, LogOperation.NONE, "DISCONNECT.");
	}

	private static void CheckLogger()
	{
		// Creates a GameObject carrying a Logger on first use, so the scene and network callbacks
		// above start firing. Awake runs inside AddComponent, before logger is assigned.
		if (logger == null)
		{
			GameObject go = new GameObject("Logger");
			logger = go.AddComponent<Logger>();
		}
	}
	
	#endregion

}
