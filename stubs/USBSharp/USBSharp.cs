// Stand-in for USBSharp, the HID wrapper around Windows' hid.dll and setupapi.dll that
// MagstripeReader uses to find and read a USB card reader. It has only the members MagstripeReader
// calls. There is no HID device here: the device enumeration finds none, so nothing is opened or
// read and MagstripeReader.CaptureReader reports DeviceNotPresent.
using System;
using System.IO;

/// <summary>
/// Finds HID devices and reads their input reports.
/// </summary>
public class USBSharp
{
	/// <summary>
	/// Attributes of the open device.
	/// </summary>
	public struct HIDD_ATTRIBUTES
	{
		public int Size;
		public ushort VendorID;
		public ushort ProductID;
		public ushort VersionNumber;
	}

	/// <summary>
	/// Capabilities of the open device.
	/// </summary>
	public struct HIDP_CAPS
	{
		public short Usage;
		public short UsagePage;
		public short InputReportByteLength;
		public short OutputReportByteLength;
	}

	public HIDD_ATTRIBUTES myHIDD_ATTRIBUTES;
	public HIDP_CAPS myHIDP_CAPS;
	public int HidHandle = -1;
	public string DevicePathName = "";

	private Guid hidGuid = Guid.Empty;
	private string[] devicePaths = new string[0];

	/// <summary>
	/// Gets the HID device class guid.
	/// </summary>
	public void CT_HidGuid()
	{
		hidGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");
	}

	/// <summary>
	/// Lists the present devices of the HID class; there are none here.
	/// </summary>
	public int CT_SetupDiGetClassDevs()
	{
		devicePaths = new string[0];
		return 0;
	}

	/// <summary>
	/// 1 when a device interface exists at index, else 0.
	/// </summary>
	public int CT_SetupDiEnumDeviceInterfaces(int index)
	{
		return index >= 0 && index < devicePaths.Length ? 1 : 0;
	}

	/// <summary>
	/// First call of the two-call pattern: reports the size the detail needs.
	/// </summary>
	public int CT_SetupDiGetDeviceInterfaceDetail(ref int RequiredSize, int DeviceInterfaceDetailDataSize)
	{
		RequiredSize = 0;
		DevicePathName = "";
		return 0;
	}

	/// <summary>
	/// Second call: fills DevicePathName ("" when no device was enumerated).
	/// </summary>
	public int CT_SetupDiGetDeviceInterfaceDetailx(ref int RequiredSize, int DeviceInterfaceDetailDataSize)
	{
		DevicePathName = "";
		return 0;
	}

	/// <summary>
	/// Opens the device at path; 0 when it cannot be opened.
	/// </summary>
	public int CT_CreateFile(string DeviceName)
	{
		HidHandle = -1;
		return 0;
	}

	public int CT_CloseHandle(int hObject)
	{
		HidHandle = -1;
		return 0;
	}

	public int CT_HidD_GetAttributes(int hObject)
	{
		return 0;
	}

	public int CT_HidD_GetPreparsedData(int hObject, ref int pPHIDP_PREPARSED_DATA)
	{
		return 0;
	}

	public int CT_HidP_GetCaps(int pPreparsedData)
	{
		return 0;
	}

	/// <summary>
	/// Starts reading an input report; there is no open device to read.
	/// </summary>
	public IAsyncResult BeginRead(byte[] buffer, AsyncCallback callback, object state)
	{
		throw new IOException("No HID device is open.");
	}

	public int EndRead(IAsyncResult asyncResult)
	{
		throw new IOException("No HID device is open.");
	}
}
