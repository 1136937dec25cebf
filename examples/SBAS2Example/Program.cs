/*
 * Sends a message file to a URL with TElAS2Client and prints the HTTP status and the receipt file.
 * It then saves the data file as an AS2 message with fixed AS2From and AS2To names, writing it to
 * the data file's path with ".as2" appended.
 */
using System;
using System.IO;
using SBAS2;

namespace SBAS2Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly four arguments are needed; any other count prints usage to standard error
            // and exits with code 2.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("Usage: SBAS2Example.exe URL MESSAGE-FILE RECEIPT-FILE DATA-FILE");
                return 2;
            }

            using (TElAS2Client client = new TElAS2Client())
            {
                try
                {
                    int status = client.Send(args[0], args[1], args[2]);
                    Console.WriteLine("TElAS2Client.Send: HTTP status {0}", status);
                    Console.WriteLine("Receipt ({0}):", args[2]);
                    Console.WriteLine(File.ReadAllText(args[2]));
                }
                catch (Exception e)
                {
                    Console.WriteLine("TElAS2Client.Send: {0}", e.Message);
                }
            }

            using (TElAS2Message message = new TElAS2Message())
            {
                message.AS2From = "ExampleSender";
                message.AS2To = "ExamplePartner";
                try
                {
                    message.Save(args[3], args[3] + ".as2");
                    Console.WriteLine("TElAS2Message.Save: wrote {0}.as2", args[3]);
                }
                catch (Exception e)
                {
                    Console.WriteLine("TElAS2Message.Save: {0}", e.Message);
                }
            }
            return 0;
        }
    }
}
