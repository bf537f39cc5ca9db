using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// A special class that holds a row in a fashion similar to a
/// dictionary; The only difference: if you access a column object
/// that does not exist, it will return NULL rahter than throwing
/// an exception. This function similar to VB .Net
/// </summary>

public class DataRow: Dictionary<string, object>
{
    /// <summary>
    /// Unlike Dictionary, a missing key reads as null and a write adds the key.
    /// </summary>
    public object this[string column]
    {
        get
        {
            if (this.ContainsKey(column))
                return base[column];
            else
                return null;
        }
        set
        {
            if (this.ContainsKey(column))
                base[column] = value;
            else
                this.Add(column, value);
        }
    }
}


/// <summary>
/// Holds a collection of column and rows. This
/// is returned whenever we execute a data query.
/// </summary>

public class DataTable
{
    public DataTable()
    {
        this.Columns = new List<string>();
        this.Rows = new List<DataRow>(); ;
    }
	
    /// <summary>
    /// Holds the columns for this datatable
    /// </summary>
    public List<string> Columns { get; set; }
	
    /// <summary>
    /// Holds the rows for this datatable. Do not attempt
    /// to add rows directly using this collection, call
    /// AddRow instead.
    /// </summary>
    public List<DataRow> Rows { get; set; }
	
    /// <summary>
    /// Holds each of the rows. This does the same thing
    /// as the Rows collection, except this collection
    /// is accessed as an indexed array.
    /// </summary>
    public DataRow this[int row]
    {
        get
        {
            return this.Rows[row];
        }
    }
    /////////     method      //////////
    public void    AddRow(object[] values)
    {
        // Values map to Columns by position, so the counts must match.
        if (values.Length != this.Columns.Count)
            throw new IndexOutOfRangeException(
                "The number of values in the row must match the number of column (" +
                values.Length + " != " + this.Columns.Count + ")");

        DataRow row = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            row[this.Columns[i]] = values[i];
        }
        this.Rows.Add(row);
    }
	
}
/// <summary>
/// A very simple class that mimics some of the functionality of classes
/// such as OleDBConnection and OleDBCommand.
/// </summary>
public class SqliteR
{
	SqliteConnection db;
	
	private string _dbName;

	//////////      body   ////////
	public  SqliteR(string dbName)
	{
		_dbName = dbName;
		OpenDatabase();
	}
	
	public void OpenDatabase()
	{
		string filepath = Application.persistentDataPath + "/" + _dbName;
		// Creates an empty file so that opening the connection finds an existing database.
		if( !File.Exists( filepath))
			File.Create( filepath).Close();

		db = new SqliteConnection("URI=file:" + filepath);
		try
		{
			db.Open();
		}
		catch( Exception ex)
		{
			// A failed open is only logged, and db stays non-null, so the failure surfaces on the
			// first query.
			MonoBehaviour.print( "!!!ERROR OPENING DB!!! " + ex);
		}
	}
	
	public void CloseDatabase()
	{
		db.Close();
		db = null;
	}


   /// <summary>
   /// Execute a query that does not return any data.
   /// </summary>
   /// <param name="query">The query to execute.</param>

	public void ExecuteNonQuery(string query)
	{
	    Query(query);

	}

   /// <summary>
   /// Execute a query that returns data.
   /// </summary>
   /// <param name="query">The query to execute.</param>
   /// <returns>A collection of data.</returns>
	public DataTable ExecuteQuery(string query)
	{
		return Query(query, true);
	}
    /// <summary>
    /// Query functionality dispatch
    /// </summary>
    /// <param name="query">The query to execute.</param>
    /// <param name="isReadQuery">Should we read query results.</param>
    /// <returns>Query results</returns>

    DataTable Query(string query, bool isReadQuery = false)
    {
        // CloseDatabase nulls db after an error, so the next query reopens it.
        if (db == null)
        {
            OpenDatabase();
        }

        SqliteCommand cmd = db.CreateCommand();
        cmd.CommandText = query;
        SqliteDataReader reader = null;
        try
        {
            reader = cmd.ExecuteReader();
        }
        catch (Exception ex)
        {
            MonoBehaviour.print("!!!ERROR!!! " + ex);
            // Closes on any failed command and returns null, so callers must check for null.
            cmd.Dispose();
            this.CloseDatabase();
            return null;
        }
        DataTable data = new DataTable();
        if (isReadQuery)
        {
            // Column names come from the reader, so an empty result still keeps its schema.
            for (int col = 0; col < reader.FieldCount; col++)
                data.Columns.Add(reader.GetName(col));

            // Store the selected data in a DataTable.
            int rnum = 0;
            while (reader.Read())
            {
                rnum ++;
                object[] values = new object[reader.FieldCount];

                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // A NULL is stored as null. Known types are read with their typed getters;
                    // anything else falls back to GetValue.
                    if (reader.IsDBNull(i))
                    {
                        values[i] = null;
                        continue;
                    }
                    TypeCode typeCode = Type.GetTypeCode(reader.GetFieldType(i));
                    switch (typeCode)
                    {
                        case TypeCode.Int16:
                            values[i] = reader.GetInt16(i);
                            break;
                        case TypeCode.Int32: 
		                    values[i] = reader.GetInt32(i);
		                    break;
                        case TypeCode.Int64: 
		                    values[i] = reader.GetInt64(i);
		                    break;
                        case TypeCode.String:
		                    values[i] = reader.GetString(i);
		                    break;
                        case TypeCode.Single:
		                    values[i] = reader.GetFloat(i);
		                    break;
                        case TypeCode.Boolean:
		                    values[i] = reader.GetBoolean(i);
		                    break;
                        default:
		                    values[i] = reader.GetValue(i);
		                    break;
                    }
                }
                data.AddRow(values);
            }
        }
        // A non-read query still returns an empty table, not null.
        reader.Close();
        cmd.Dispose();
        return data;
    }

}
