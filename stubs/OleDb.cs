// Stand-in for the Microsoft Jet OLE DB provider, which Mono lacks. It covers only what
// diametros.cs calls: it reads the sheet named in "[...$]" of the .xls named by "data source="
// with ExcelDataReader, every row as data (HDR=NO), every cell as text (IMEX=1), a blank one
// as DBNull.
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal string archivo;

        public OleDbConnection(string cadena)
        {
            archivo = Regex.Match(cadena, "data source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public void Open()
        {
            if (!File.Exists(archivo)) throw new FileNotFoundException("No se encuentra el libro", archivo);
        }

        // Nothing stays open: Fill opens the workbook and closes it again.
        public void Dispose()
        {
        }
    }

    public class OleDbDataAdapter
    {
        private string hoja;
        private OleDbConnection conexion;

        public OleDbDataAdapter(string consulta, OleDbConnection connection)
        {
            hoja = Regex.Match(consulta, @"\[(.*)\$\]").Groups[1].Value;
            conexion = connection;
        }

        public int Fill(DataTable dt)
        {
            using (Stream archivo = File.OpenRead(conexion.archivo))
            using (IExcelDataReader lector = ExcelReaderFactory.CreateBinaryReader(archivo))
            {
                while (lector.Name != hoja)
                    if (!lector.NextResult()) throw new ArgumentException("El libro no tiene la hoja " + hoja);
                for (int c = 0; c < lector.FieldCount; c++) dt.Columns.Add("F" + (c + 1));
                while (lector.Read())
                {
                    DataRow fila = dt.NewRow();
                    for (int c = 0; c < lector.FieldCount; c++)
                        if (lector.GetValue(c) != null) fila[c] = Convert.ToString(lector.GetValue(c));
                    dt.Rows.Add(fila);
                }
            }
            return dt.Rows.Count;
        }
    }
}
