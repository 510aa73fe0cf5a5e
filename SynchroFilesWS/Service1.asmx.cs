using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.IO;

namespace SynchroFilesWS
{
    [WebService(Namespace = "localhost")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class Files : System.Web.Services.WebService
    {

        [WebMethod]
        public DataSet GetFiles()
        {
            // Paths are relative to the site root and always end with a backslash, so a file path
            // is just folder plus name, e.g. "\img\" + "a.png" gives "\img\a.png".
            string sSourcePath = @"\";
            string sLocalPath = @"./";
            Stack<string> dirs = new Stack<string>();
            dirs.Push(sSourcePath);

            DataSet ds = new DataSet();
            DataTable tblFiles = MakeTable();
            DataRow row; 
            
            DirectoryInfo dirInfo;
            DirectoryInfo[] dirInfolist;
            FileInfo[] fileInfolist;
            
            // Depth-first walk with an explicit stack; the root is pushed first, so the loop runs
            // at least once.
            do
            {
                sSourcePath = dirs.Pop();
                // A folder that cannot be read or mapped is skipped with no row and no error, and
                // the walk goes on with the rest of the stack.
                try
                {
                    // MapPath resolves "./" plus the relative folder against the site's physical
                    // folder.
                    dirInfo = new DirectoryInfo(Server.MapPath(sLocalPath + sSourcePath));
                    dirInfolist = dirInfo.GetDirectories();
                    fileInfolist = dirInfo.GetFiles("*.*");
                    for (int i = 0; i < fileInfolist.Length;i++ )
                    {
                        row = tblFiles.NewRow();
                        row["jmeno souboru"] = sSourcePath + fileInfolist[i].Name;
                        row["velikost"] = fileInfolist[i].Length;
                        tblFiles.Rows.Add(row);
                    }
                    for (int i = 0; i < dirInfolist.Length;i++ )
                    { 
                        // Any folder whose name contains ".svn" is not descended into, so none of
                        // its files are listed.
                        if (!(dirInfolist[i].Name.Contains(".svn")))
                            dirs.Push(sSourcePath + dirInfolist[i].Name + "\\");
                    }
                }
                catch
                {
                }
            } while (dirs.Count > 0);
            ds.Tables.Add(tblFiles);
            return ds;
        }


        /// <summary>
        /// Two columns, the relative path as a string and the size in bytes as Int64, matching
        /// FileInfo.Length.
        /// </summary>
        private DataTable MakeTable()
        {
            DataTable tblFiles = new DataTable();
 
            DataColumn dtColumn;

            dtColumn = new DataColumn();
            dtColumn.DataType = Type.GetType("System.String");
              dtColumn.ColumnName = "jmeno souboru";
              dtColumn.AutoIncrement = false;
            dtColumn.ReadOnly = false;
            dtColumn.Unique = false;
            tblFiles.Columns.Add(dtColumn);


            dtColumn = new DataColumn();
            dtColumn.DataType = Type.GetType("System.Int64");
              dtColumn.ColumnName = "velikost";
              dtColumn.AutoIncrement = false;
            dtColumn.ReadOnly = false;
            dtColumn.Unique = false;
             tblFiles.Columns.Add(dtColumn);


            return tblFiles;
        }
        
    }
}
