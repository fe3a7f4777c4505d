/*
 * Produces a machine key: an MD5 hash of "NetBIOS >> " followed by the machine name, written as
 * uppercase hex in dash-separated groups of four and cached in a static field. The WMI helpers
 * read properties of processor, BIOS, disk, baseboard, video and network adapter instances and
 * join them without separators, while Value itself uses only the machine name.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace VALLEMEX.WebParts.Common.Security
{
    public class FingerPrint
    {
	    /// <summary>
	    /// Recomputes only while the cached field is empty and otherwise returns the cached string.
	    /// </summary>
	    public static string Value()
	    {	
		    if ( string.IsNullOrEmpty(fingerPrint))
            {
			    fingerPrint = GetHash("NetBIOS >> " + NetBiosName());
            }

		    return fingerPrint;
	    }

	    /// <summary>
	    /// ASCII encoding turns every non-ASCII character into '?', so names that differ only in
	    /// such characters hash alike; MD5 yields 16 bytes.
	    /// </summary>
	    private static string GetHash(string s)
	    {
		    MD5 sec = new MD5CryptoServiceProvider();
		    ASCIIEncoding enc = new ASCIIEncoding();
		    byte[] bt = enc.GetBytes(s);
		    return GetHexString(sec.ComputeHash(bt));
	    }

	    /// <summary>
	    /// Each byte becomes two hex digits, high nibble first, and a dash follows every second
	    /// byte except the last. For example, bytes 0x3F, 0xA0, 0x05 give "3FA0-05", and a 16-byte
	    /// digest gives 32 digits in 8 groups with 7 dashes.
	    /// </summary>
	    private static string GetHexString(byte[] bt)
	    {
		    string s = string.Empty;

		    for ( int i = 0; i < bt.Length; i++ )
            {
			    byte b = bt[i];
			    int n, n1, n2;
			    n = (int)b;
			    // n1 is the low nibble and n2 the high nibble; values 10 to 15 map to 'A' to 'F'.
			    n1 = n & 15;
			    n2 = (n >> 4) & 15;
			    if ( n2 > 9 )
				    s += ((char)(n2-10+(int)'A')).ToString();
			    else
				    s += n2.ToString();
			    if ( n1 > 9 )
				    s += ((char)(n1-10+(int)'A')).ToString();
			    else
				    s += n1.ToString();
			    if ( (i+1)!=bt.Length && (i+1)%2==0 )
                {   
                    s += "-";  
                }
		    }
		    return s;
	    }

	    /// <summary>
	    /// Returns wmiProperty of the first instance whose wmiMustBeTrue property reads "True". An
	    /// instance whose property read throws is skipped, and an empty string is returned when no
	    /// instance qualifies.
	    /// </summary>
	    private static string Identifier( string wmiClass, string wmiProperty, string wmiMustBeTrue )
	    {
		    string result = "";
		    System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
		    System.Management.ManagementObjectCollection moc = mc.GetInstances();
		    foreach ( System.Management.ManagementObject mo in moc )
            {
			    if ( mo[wmiMustBeTrue].ToString() == "True")
			    {
				    if (result == "" )
                    {
					    try
					    {
						    result = mo[wmiProperty].ToString();
						    break;
					    }
					    catch
					    {
					    }
				    }
                }
            }
		    return result;
	    }

	    /// <summary>
	    /// Same as the overload above but without the filter: the first instance whose property
	    /// reads without throwing supplies the result.
	    /// </summary>
	    private static string Identifier( string wmiClass, string wmiProperty )
	    {
		    string result = "";
		    System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
		    System.Management.ManagementObjectCollection moc = mc.GetInstances();
		    foreach ( System.Management.ManagementObject mo in moc )
            {
			    if (result == "")
                {
				    try
				    {
					    result = mo[wmiProperty].ToString();
					    break;
				    }
				    catch
				    {
				    }
			    }
            }
		    return result;
	    }

	    /// <summary>
	    /// Falls back from UniqueId to ProcessorId, then to Name or, failing that, Manufacturer;
	    /// MaxClockSpeed is appended only in that last fallback.
	    /// </summary>
	    private static string CpuId()
	    {
		    string result = Identifier("Win32_Processor", "UniqueId");
		    if (result == "")
		    {
			    result = Identifier("Win32_Processor", "ProcessorId");
			    if ( result == "")
			    {
				    result = Identifier("Win32_Processor", "Name");
				    if ( result == "" )
                    {
					    result = Identifier("Win32_Processor", "Manufacturer");
                    }

				    result +=  Identifier("Win32_Processor", "MaxClockSpeed");
			    }
		    }
		    return result;
	    }

	    private static string BiosId()
	    {
		    return Identifier("Win32_BIOS", "Manufacturer") + Identifier("Win32_BIOS", "SMBIOSBIOSVersion") + Identifier("Win32_BIOS", "IdentificationCode") + Identifier("Win32_BIOS", "SerialNumber") + Identifier("Win32_BIOS", "ReleaseDate") + Identifier("Win32_BIOS", "Version");
	    }

	    private static string DiskId()
	    {
            return Identifier("Win32_DiskDrive", "Model") 
                   + Identifier("Win32_DiskDrive", "Manufacturer") 
                   + Identifier("Win32_DiskDrive", "Signature") 
                   + Identifier("Win32_DiskDrive", "TotalHeads");
	    }

	    private static string BaseId()
	    {
		    return Identifier("Win32_BaseBoard", "Model") 
                   + Identifier("Win32_BaseBoard", "Manufacturer") 
                   + Identifier("Win32_BaseBoard", "Name") 
                   + Identifier("Win32_BaseBoard", "SerialNumber");
	    }

	    private static string VideoId()
	    {
		    return Identifier("Win32_VideoController", "DriverVersion") + Identifier("Win32_VideoController", "Name");
	    }

	    /// <summary>
	    /// The MAC address of the first adapter whose IPEnabled reads "True".
	    /// </summary>
	    private static string MacId()
	    {
		    return Identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
	    }

	    /// <summary>
	    /// Environment.MachineName gives the NetBIOS name of the local computer.
	    /// </summary>
	    private static string NetBiosName()
	    {
		    return System.Environment.MachineName;
	    }

        /// <summary>
        /// Empty until Value first runs, and Value treats empty as not yet computed.
        /// </summary>
        private static string fingerPrint = string.Empty;
    }
}
