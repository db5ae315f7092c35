// Stand-in for the spreadsheet import plugin: SpreadsheetWorkbook reads CSV sheets.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

// Opened on a folder (each *.csv file a sheet, in file name order) or on one CSV file (one sheet).
// Cells are addressed (sheet, row, column) from 0; past the data a cell is "" (a number 0).
public class SpreadsheetWorkbook
{
	readonly List<List<string[]>> sheets = new List<List<string[]>>();

	public SpreadsheetWorkbook(string path)
	{
		string[] files;
		if (Directory.Exists(path)) {
			files = Directory.GetFiles(path, "*.csv");
			System.Array.Sort(files, string.CompareOrdinal);
		} else files = new[] { path };
		foreach (string file in files) sheets.Add(ReadCsv(File.ReadAllText(file)));
	}

	public string GetString(int sheet, int row, int column)
	{
		if (sheet < 0 || sheet >= sheets.Count || row < 0 || row >= sheets[sheet].Count) return string.Empty;
		string[] cells = sheets[sheet][row];
		return column >= 0 && column < cells.Length ? cells[column] : string.Empty;
	}

	public int GetInteger(int sheet, int row, int column)
	{
		return (int)Number(sheet, row, column);
	}

	public float GetFloat(int sheet, int row, int column)
	{
		return (float)Number(sheet, row, column);
	}

	double Number(int sheet, int row, int column)
	{
		double v;
		return double.TryParse(GetString(sheet, row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
	}

	// Quoted fields may hold commas, line breaks and doubled quotes.
	static List<string[]> ReadCsv(string text)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (quoted) {
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
			else if (c == '\r' || c == '\n') {
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString()); field.Clear();
				rows.Add(row.ToArray()); row.Clear();
			} else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row.ToArray()); }
		return rows;
	}
}
