using System;
using System.Collections.Generic;
using System.IO;

namespace Gaming_APP
{
    /// <summary>
    /// Support.cfg beside the program (the file 003 reads as GamingApp\Support.cfg): the
    /// supported boards under [Motherboard], then the graphics card records under [Graphics] and
    /// [GraphicsNumber], one record a line. As in 003, a line holding ";" anywhere and a blank
    /// line are skipped, and the three headers must stand in this order.
    /// </summary>
    public class Class_Support_Cfg
    {
        public List<string> List_Motherboard = new List<string>();
        public List<string> List_Graphics = new List<string>();
        public List<string> List_GraphicsNumber = new List<string>();

        /// <summary>
        /// False, with the lists left empty, when the file is missing or the headers are absent
        /// or out of order.
        /// </summary>
        public bool Load(string sPath)
        {
            if (!File.Exists(sPath))
                return false;

            List<string> list = new List<string>(File.ReadAllLines(sPath)).FindAll(Content => Content.Length > 0 && Content.IndexOf(";") == -1);
            int Indexof_Motherboard = list.IndexOf("[Motherboard]");
            int Indexof_Graphics = list.IndexOf("[Graphics]");
            int Indexof_GraphicsNumber = list.IndexOf("[GraphicsNumber]");
            if (Indexof_Motherboard == -1 || Indexof_Motherboard > Indexof_Graphics || Indexof_Graphics > Indexof_GraphicsNumber)
                return false;

            List_Motherboard = list.GetRange(Indexof_Motherboard + 1, Indexof_Graphics - Indexof_Motherboard - 1);
            List_Graphics = list.GetRange(Indexof_Graphics + 1, Indexof_GraphicsNumber - Indexof_Graphics - 1);
            List_GraphicsNumber = list.GetRange(Indexof_GraphicsNumber + 1, list.Count - Indexof_GraphicsNumber - 1);
            return true;
        }
    }
}
