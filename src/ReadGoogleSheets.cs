using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Fills a data table from one tab of a spreadsheet, downloaded as CSV from
/// {base}/spreadsheets/d/{sheetId}/export?format=csv&gid={gId}. The base is BaseUrl, or the
/// environment variable GAME_SHEETS_URL when it is set. The first CSV row names the columns; each
/// later row becomes one T whose public fields take the cells of the columns with their names.
/// Fields of other types than string, int, float, bool and string[] (comma-separated), and fields
/// without a column, keep their defaults. A failed download logs and leaves the table as it was.
/// </summary>
public static class ReadGoogleSheets
{
    public static string BaseUrl = "https://docs.google.com";

    public static void FillData<T>(string sheetId, string gId, Action<List<T>> onDone) where T : new()
    {
        string baseUrl = Environment.GetEnvironmentVariable("GAME_SHEETS_URL");
        if (string.IsNullOrEmpty(baseUrl))
            baseUrl = BaseUrl;
        string url = baseUrl.TrimEnd('/') + "/spreadsheets/d/" + sheetId + "/export?format=csv&gid=" + gId;

        string csv;
        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(30);
                csv = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Sheet download failed: " + url + " " + e.Message);
            return;
        }

        List<List<string>> rows = ParseCsv(csv);
        List<T> list = new List<T>();
        if (rows.Count == 0)
        {
            onDone(list);
            return;
        }

        List<string> header = rows[0];
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.TrueForAll(string.IsNullOrWhiteSpace))
                continue;

            T item = new T();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                int column = header.FindIndex(name => name.Trim() == field.Name);
                if (column < 0 || column >= row.Count)
                    continue;
                object value = ToFieldValue(row[column], field.FieldType);
                if (value != null)
                    field.SetValue(item, value);
            }
            list.Add(item);
        }
        Debug.Log("Synced " + list.Count + " rows of " + typeof(T).Name);
        onDone(list);
    }

    private static object ToFieldValue(string cell, Type type)
    {
        string text = cell.Trim();
        if (type == typeof(string))
            return cell;
        if (type == typeof(int))
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
        if (type == typeof(float))
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }
        if (type == typeof(bool))
            return text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text == "1";
        if (type == typeof(string[]))
        {
            if (text.Length == 0)
                return new string[0];
            string[] parts = text.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].Trim();
            return parts;
        }
        return null;
    }

    /// <summary>
    /// RFC 4180: cells split by commas, rows by line breaks; a quoted cell may hold commas, line
    /// breaks and doubled quotes.
    /// </summary>
    private static List<List<string>> ParseCsv(string csv)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < csv.Length; i++)
        {
            char c = csv[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                    quoted = false;
                else
                    cell.Append(c);
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n')
                    i++;
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else
                cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
