/*
 * Stores three kinds of game data as BinaryFormatter files under Application.persistentDataPath:
 * numbered save slots, options, and epsdata. Each Save creates or overwrites its file and
 * serializes the object. Each Load returns null when the file is missing or fails to deserialize,
 * and logs the failure instead of throwing. Save and Load must agree on the file name for each
 * kind, so the path strings are built the same way on both sides.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class saveLoad{

	public static void Save(dataForSave DATA,int slotNum){
		BinaryFormatter bf=new BinaryFormatter();
		// The slot number goes straight into the name, so slot 2 writes save2.gd and slot -2
		// writes save-2.gd.
		FileStream file=File.Create(Application.persistentDataPath+"/save"+slotNum.ToString()+".gd");
		bf.Serialize(file,DATA);
		file.Close();
	}

	public static dataForSave Load(int slotNum){
		dataForSave res=null;
			
		if (File.Exists(Application.persistentDataPath+"/save"+slotNum.ToString()+".gd")){
			BinaryFormatter binForm=new BinaryFormatter();
			FileStream file=File.Open(Application.persistentDataPath+"/save"+slotNum.ToString()+".gd",FileMode.Open);

			try
			{
				res=(dataForSave)binForm.Deserialize(file);	
			}catch (System.Exception ){
				Debug.Log("File corrupted!");
			}

			file.Close();	
		}
		return res;
	}

	public static void SaveOptions(dataForOptions DATA_OPTIONS){

		BinaryFormatter bf=new BinaryFormatter();
		FileStream file=File.Create(Application.persistentDataPath+"/options.gd");
		bf.Serialize(file,DATA_OPTIONS);

		file.Close();
	}

	public static dataForOptions LoadOptions(){
		dataForOptions res=null;

		if (File.Exists(Application.persistentDataPath+"/options.gd")){
			BinaryFormatter binForm=new BinaryFormatter();
			FileStream file=File.Open(Application.persistentDataPath+"/options.gd",FileMode.Open);

			try
			{
				res=(dataForOptions)binForm.Deserialize(file);	
			}catch (System.Exception ){
				Debug.Log("File corrupted!");
			}

			file.Close();	
		}
		return res;
	}
	

	public static epsdata Loadepsdata(){
		epsdata res=null;
		
		if (File.Exists(Application.persistentDataPath+"/epsdata.gd")){
			BinaryFormatter binForm=new BinaryFormatter();
			FileStream file=File.Open(Application.persistentDataPath+"/epsdata.gd",FileMode.Open);

			try
			{
				res=(epsdata)binForm.Deserialize(file);	
			}catch (System.Exception ){
				Debug.Log("File corrupted!");
			}

			file.Close();	
		}
		return res;
	}

	public static void Saveepsdata(epsdata epsI){
		
		BinaryFormatter bf=new BinaryFormatter();
		FileStream file=File.Create(Application.persistentDataPath+"/epsdata.gd");
		bf.Serialize(file,epsI);
		file.Close();
	}
}
