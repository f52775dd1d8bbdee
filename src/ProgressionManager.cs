/*
 * Holds the player's saved progress, which is a patient count and flags for the upgrade and each
 * tutorial. It hands SaveGameManager three callbacks: LoadGame and SaveGame move the fields
 * through a binary stream, and ResetData sets them back to a new game.
 */
using System.IO;

using RenvoTec;


public class ProgressionManager : Singleton<ProgressionManager>
{
	public int PatientSave;
	public bool CompleteUpgrade;
	public bool TutoMovement;
	public bool TutoElevator;
	public bool TutoTreatment;
	public bool TutoOpenDoor;
	public bool TutoUpgrade;
	public bool TutoNurse;

	// Registered in Awake, so the progress is loaded before any Start reads it
	public override void Awake()
	{
		base.Awake();
		// The key is the runtime type name, so a subclass would register under its own name and
		// not under ProgressionManager.
		Singleton<SaveGameManager>.Instance.Register(base.GetType().ToString(), LoadGame, SaveGame, ResetData);
	}

	// No save file, or a restart: back to a new game
	public void ResetData()
	{
		PatientSave = 0;
		CompleteUpgrade = false;
		TutoMovement = false;
		TutoElevator = false;
		TutoTreatment = false;
		TutoOpenDoor = false;
		TutoUpgrade = false;
		TutoNurse = false;
	}

	public void SaveGame(BinaryWriter ao_OutputStream)
	{
		// The fields are written as one int and then seven bools, with no tags. LoadGame must read
		// them in exactly this order, so a field added, removed or moved in one method must change
		// in the other too.
		DravatroSerializer<int>.Write(ao_OutputStream, PatientSave);
		DravatroSerializer<bool>.Write(ao_OutputStream, CompleteUpgrade);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoMovement);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoElevator);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoTreatment);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoOpenDoor);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoUpgrade);
		DravatroSerializer<bool>.Write(ao_OutputStream, TutoNurse);
	}

	public void LoadGame(BinaryReader ao_InputStream)
	{
		// Each value is read in place through ref, so it overwrites the field directly.
		DravatroSerializer<int>.Read(ao_InputStream, ref PatientSave);
		DravatroSerializer<bool>.Read(ao_InputStream, ref CompleteUpgrade);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoMovement);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoElevator);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoTreatment);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoOpenDoor);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoUpgrade);
		DravatroSerializer<bool>.Read(ao_InputStream, ref TutoNurse);
	}
}
