// Stand-in for the recorder (DSS.DeviceOperation): the recorder's storage is a folder on disk.
// The program takes the folder from its RecorderFolder setting.
namespace DSS.DeviceOperation
{
	/// <summary>
	/// The speaker that plays a dictation: the recorder's own or the PC's.
	/// </summary>
	public enum DeviceType
	{
		Parcorder,
		Minoza,
	}

	/// <summary>
	/// A connected recorder, whose storage is the folder at StoragePath.
	/// </summary>
	public class Device
	{
		public Device(string storagePath)
		{
			StoragePath = storagePath;
		}

		public string StoragePath { get; private set; }

		public override string ToString()
		{
			return StoragePath;
		}
	}
}
