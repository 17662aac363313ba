/*
 * Treats a text file in the working directory as a queue of lines consumed from the top: a caller
 * reads the first entry, then deletes it. An empty file makes ReadFirst and DeleteFirst throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace ElraRex
{
    class SnLogPassReader
    {
            string filePath = "SNCodes.txt";

            public bool OpenFile()
            {
                try
                {
                    // Reads the whole file only to check that it exists and can be read.
                    File.ReadAllLines(filePath);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            public string ReadFirst()
            {
                return File.ReadAllLines(filePath)[0];
            }
            public bool DeleteFirst()
            {
                
                List<string> lines = new List<string>(File.ReadAllLines(filePath));
                lines.RemoveAt(0);
                File.WriteAllLines(filePath, lines.ToArray());
                return true;
            }
    }
}
