// Stand-in for Mono.Data.Sqlite: thin wrappers handing on to Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.Sqlite
{
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		// Mono writes "URI=file:<path>"; Microsoft.Data.Sqlite wants "Data Source=<path>".
		public SqliteConnection(string connectionString) : base(connectionString.Replace("URI=file:", "Data Source=")) { }

		public new SqliteCommand CreateCommand()
		{
			return new SqliteCommand { Connection = this };
		}
	}

	public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
	{
		public new SqliteDataReader ExecuteReader()
		{
			return new SqliteDataReader(base.ExecuteReader());
		}
	}

	/// <summary>
	/// Mono's reader derives from DbDataReader, but this wrapper offers only the members listed and
	/// passes each one to the wrapped Microsoft.Data.Sqlite reader.
	/// </summary>
	public class SqliteDataReader
	{
		Microsoft.Data.Sqlite.SqliteDataReader r;

		internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader) { r = reader; }

		public int FieldCount { get { return r.FieldCount; } }
		public bool Read() { return r.Read(); }
		public void Close() { r.Close(); }
		public string GetName(int i) { return r.GetName(i); }
		public Type GetFieldType(int i) { return r.GetFieldType(i); }
		public short GetInt16(int i) { return r.GetInt16(i); }
		public int GetInt32(int i) { return r.GetInt32(i); }
		public long GetInt64(int i) { return r.GetInt64(i); }
		public string GetString(int i) { return r.GetString(i); }
		public float GetFloat(int i) { return r.GetFloat(i); }
		public bool GetBoolean(int i) { return r.GetBoolean(i); }
		public object GetValue(int i) { return r.GetValue(i); }
		public bool IsDBNull(int i) { return r.IsDBNull(i); }
	}
}
