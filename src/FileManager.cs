/*
 * Creates the persistent data folder if needed and points savepath at save.xml inside it;
 * initialize must run before any save or load.
 */
using System.IO;
using UnityEngine;

public class FileManager
{
	public string savepath;
	public void initialize()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		savepath = Path.Combine(Application.persistentDataPath, "save.xml");
	}
}
