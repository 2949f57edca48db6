/*
 * Builds an installation ID for a product from facts about the machine. It concatenates the
 * product ID, processor registry values, the machine name, the OS version, the system directory,
 * and properties of the first WMI instance of physical media, BIOS and disk drive. It then
 * ASCII-encodes the text, hashes it, and Base64-encodes the hash block by block. Each WMI query is
 * wrapped so that a failure simply adds nothing to the text.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;

namespace Utility
{
    public class Registration
    {
        public Registration()
        {
        }
		/// <summary>
		/// The same product ID on unchanged hardware and OS yields the same input text, so the same
		/// ID.
		/// </summary>
		internal string GenerateInstallationID(string productID)
        {
            StringBuilder str = new StringBuilder(productID);
            
            // Reads values from the key for the first processor, numbered 0.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");
            

            str.Append(key.GetValue("Identifier"));
            str.Append(key.GetValue("ProcessorNameString"));

            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            str.Append(key.GetValue("ProductId"));

            str.Append(Environment.MachineName);
            str.Append(Environment.OSVersion);
            str.Append(Environment.SystemDirectory);

            try
            {
                ManagementClass mcComputerSystem = new ManagementClass("Win32_PhysicalMedia");
                // The loop stops after the first instance, so only that device's serial is used. A
                // null property value appends nothing.
                foreach (ManagementObject mo in mcComputerSystem.GetInstances())
                {
                    str.Append(mo["SerialNumber"]);
                    break;
                }
            }
            catch (Exception)
            {
            }

            // Same pattern as above, using the first BIOS entry's name and serial.
            try
            {
                ManagementClass mcComputerSystem = new ManagementClass("Win32_BIOS");
                foreach (ManagementObject mo in mcComputerSystem.GetInstances())
                {
                    str.Append(mo["Name"]);
                    str.Append(mo["SerialNumber"]);
                    break;
                }
            }
            catch (Exception)
            {
            }

            // Same pattern as above, using the first disk's model and signature.
            try
            {
                ManagementClass mcComputerSystem = new ManagementClass("Win32_DiskDrive");
                foreach (ManagementObject mo in mcComputerSystem.GetInstances())
                {
                    str.Append(mo["Model"]);
                    str.Append(mo["Signature"]);
                    break;
                }
            }
            catch (Exception)
            {
            }
            {
                // ASCII encoding turns any non-ASCII character into '?' before hashing.
                System.Text.ASCIIEncoding textConverter = new ASCIIEncoding();

                Byte[] baSource = textConverter.GetBytes(str.ToString());

                {
                    // Uses the platform's default hash algorithm.
                    HashAlgorithm algo = HashAlgorithm.Create();

                    Byte[] baHash = algo.ComputeHash(baSource);

                    {
                        // ToBase64Transform converts input blocks of 3 bytes into output blocks of
                        // 4 characters.
                        ToBase64Transform base64 = new ToBase64Transform();

                        Int32 count = (Int32)Math.Ceiling((Double)(baHash.Length / base64.InputBlockSize));

                        Byte[] baResult = new Byte[count * base64.OutputBlockSize];

                        for (Int32 i = 0; i < count; i++)
                        {
                            base64.TransformBlock(baHash, i * base64.InputBlockSize, base64.InputBlockSize, baResult, i * base64.OutputBlockSize);
                        }

                        // The Base64 bytes are ASCII, so decoding them gives the ID string.
                        return textConverter.GetString(baResult);
                    }
                }
            }
        }        
    }
}
