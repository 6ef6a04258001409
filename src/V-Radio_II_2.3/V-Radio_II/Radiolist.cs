/*
 * Holds a named station list in a fixed-capacity array whose first StationsCount slots are filled,
 * and reads it from a [stations] … [end] text file. Load_Stations resets the list, parses
 * name,stream,website lines and hands each one to Add_Station. Add_Station rejects empty fields
 * and skips names already present, ignoring case. The downloading fields are shared with the
 * image-download code.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace V_Radio_II
{
    partial class Form1
    {        
        public class Radiolist
        {            
            public Station[] Station_List;
            public int StationsCount;
            /// <summary>
            /// Number of image downloads not yet finished; the download code reads and writes it
            /// under StateMutex.
            /// </summary>
            public int Remaining_Images;
            public bool is_Downloading;
            public string Name;
            public string Source;

            /// <summary>
            /// maxStations fixes the capacity; the array never grows.
            /// </summary>
            public Radiolist(String name, string source, int maxStations)
            {
                Name = name;
                Source = source;
                Station_List = new Station[maxStations];
                StationsCount = 0;
                is_Downloading = false;
            }

            /// <summary>
            /// Builds a new array of the same capacity with a new Station for each filled slot;
            /// Remaining_Images stays 0 and is_Downloading false, whatever the source holds.
            /// </summary>
            public Radiolist(Radiolist Other)
            {
                Name = Other.Name;
                Source = Other.Source;
                Station_List = new Station[Other.Station_List.Length];
                for (int i = 0; i < Other.StationsCount; i++)
                {
                    Station_List[i] = new Station(Other.Station_List[i]);
                }
                StationsCount = Other.StationsCount;
                is_Downloading = false;
            }

            public void Load_Stations(string Path)
            {
                // The list is reset first, so a missing file leaves it empty.
                StationsCount = 0;
                Array.Clear(Station_List, 0, Station_List.Length);
                if (!File.Exists(Path))
                {
                    return;
                }

                String Line;

                StreamReader sr = new StreamReader(Path);

                // Only lines inside [stations] sections are read; other text is skipped, and a
                // further section appends to the same list.
                while (sr.EndOfStream != true)
                {
                    Line = sr.ReadLine().Trim();

                    if (Line == "[stations]")
                    {
                        // Stops at [end], at end of file or when the array is full; any lines left
                        // in the section are then read by the outer loop and ignored.
                        while (StationsCount < Station_List.Length && !sr.EndOfStream)
                        {
                            Line = sr.ReadLine().Trim();

                            if (Line == "[end]")
                            {
                                break;
                            }
                            else
                            {
                                String[] SplitLine = Line.Split(',');

                                // A line is used only if it splits into exactly three parts with
                                // non-empty stream and website; Add_Station checks the name. The
                                // last two constructor arguments are 0 and a zero TimeSpan.
                                if (SplitLine.Length == 3 && SplitLine[1] != null && SplitLine[2] != null && SplitLine[1] != "" && SplitLine[2] != "")
                                {
                                    Add_Station(new Station(SplitLine[0], SplitLine[1], SplitLine[2], 0, new TimeSpan(0, 0, 0, 0)));
                                }
                            }
                        }
                    }
                }

                sr.Close();
            }

            /// <summary>
            /// Returns false only for a null or empty field. A name matching an existing one,
            /// ignoring case, returns true without adding, so true does not mean a new entry.
            /// Callers must keep StationsCount below the capacity.
            /// </summary>
            public bool Add_Station(Station Stat)
            {
                if (Stat.Name != null && Stat.Stream != null && Stat.Website != null &&
                    Stat.Name != "" && Stat.Stream != "" && Stat.Website != "")
                {
                    for (int i = 0; i < StationsCount; i++)
                    {
                        if (Station_List[i].Name.ToUpper() == Stat.Name.ToUpper())
                        {
                            return true;
                        }
                    }
                    Station_List[StationsCount++] = Stat;
                    return true;
                }
                return false;
            }            
        }
    }
}
