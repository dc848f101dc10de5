// A stand-in for the Android host, with only what the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;

namespace Android.App
{
	public class ActivityAttribute : Attribute
	{
		public string Label, Icon, Theme;
		public bool NoHistory;
	}

	public static class Application
	{
		public static Content.Context Context = new();
	}

	public class Dialog
	{
		internal string Title, Message;
		internal Dictionary<string, EventHandler> Buttons = new();

		public void Show()
		{
			Activity.Current.OpenDialog = this;
			Console.WriteLine($"{Title}: {Message} [{string.Join("] [", Buttons.Keys)}]");
		}
	}

	public class AlertDialog : Dialog
	{
		public class Builder : AlertDialog
		{
			public Builder(Content.Context context) { }
			public Builder SetTitle(string title) { Title = title; return this; }
			public Builder SetMessage(string message) { Message = message; return this; }
			public Builder SetPositiveButton(string text, EventHandler handler) { Buttons[text] = handler; return this; }
			/// <summary>
			/// The negative button goes into the same dictionary as positive ones, keyed by its
			/// text, unlike Android, which keeps a separate negative button.
			/// </summary>
			public Builder SetNegativeButton(string text, EventHandler handler) => SetPositiveButton(text, handler);
			/// <summary>
			/// This stub returns the builder itself, whereas Android builds a separate AlertDialog.
			/// </summary>
			public AlertDialog Create() => this;
		}
	}

	public class Activity : Content.Context
	{
		internal static Activity Current;
		internal Dialog OpenDialog;
		Dictionary<string, Widget.TextView> views = new();

		protected virtual void OnCreate(OS.Bundle savedInstanceState) { }

		string ResourceName(string kind, int id) => Type.GetType(GetType().Namespace + ".Resource+" + kind).GetFields().First(field => (int)field.GetValue(null) == id).Name;

		public void SetContentView(int layoutResID)
		{
			var layout = XElement.Load(AppContext.BaseDirectory + "Resources/layout/" + ResourceName("Layout", layoutResID) + ".xml");
			var android = layout.GetNamespaceOfPrefix("android");
			foreach (var element in layout.Elements())
			{
				var view = (Widget.TextView)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName));
				view.Text = (string)element.Attribute(android + "text") ?? "";
				views[element.Attribute(android + "id").Value.Split('/')[1]] = view;
			}
		}

		public T FindViewById<T>(int id) => (T)(object)views[ResourceName("Id", id)];

		public void StartActivity(Type type)
		{
			Current = (Activity)Activator.CreateInstance(type);
			Current.OnCreate(null);
			Console.WriteLine("Activity: " + type.Name);
			foreach (var view in Current.views)
				Console.WriteLine($"  {view.Key}: {view.Value.Text}");
		}

		public static void Main(string[] args)
		{
			new Activity().StartActivity(typeof(Activity).Assembly.GetTypes().First(type => type.Name == args[0]));
			for (string line; (line = Console.ReadLine()) != null;)
			{
				if (line == "")
					continue;
				if (Current.OpenDialog is Dialog dialog)
				{
					Current.OpenDialog = null;
					dialog.Buttons[line](dialog, EventArgs.Empty);
				}
				else if (line.Split(' ', 2) is [var id, var text])
					Current.views[id].Text = text;
				else
					Current.views[line].PerformClick();
			}
		}
	}
}

namespace Android.Content
{
	public class Context
	{
		/// <summary>
		/// This stub gives the process's current directory, not Android's app-private files
		/// directory.
		/// </summary>
		public Java.IO.File FilesDir => new() { Path = Environment.CurrentDirectory };
	}

	public class ContentValues : Dictionary<string, object>
	{
		public void Put(string key, object value) => this[key] = value;
	}
}

namespace Android.Content.PM { }
namespace Android.Database { }
namespace Android.Telephony { }
namespace Android.Text { }

namespace Android.Database.Sqlite
{
	public class SQLiteDatabase : SqliteConnection
	{
		SQLiteDatabase(string path) : base("Data Source=" + path + ";Pooling=False") => Open();

		public static SQLiteDatabase OpenOrCreateDatabase(string path, object factory) => new(path);
		/// <summary>
		/// selectionArgs is ignored here, so ? placeholders stay unbound, unlike Android, which
		/// fills them from that array.
		/// </summary>
		public SqliteDataReader RawQuery(string sql, string[] selectionArgs) => new SqliteCommand(sql, this).ExecuteReader();
		public void ExecSQL(string sql) => new SqliteCommand(sql, this).ExecuteNonQuery();
		public void Insert(string table, string nullColumnHack, Content.ContentValues values)
		{
			var command = new SqliteCommand($"INSERT INTO {table} ({string.Join(", ", values.Keys)}) VALUES (@{string.Join(", @", values.Keys)})", this);
			foreach (var value in values)
				command.Parameters.AddWithValue("@" + value.Key, value.Value);
			command.ExecuteNonQuery();
		}
	}

	public static class Cursor
	{
		/// <summary>
		/// This stub only reads the next row, so unlike Android it cannot go back to the first row
		/// once reading has begun.
		/// </summary>
		public static bool MoveToFirst(this SqliteDataReader reader) => reader.Read();
		public static bool MoveToNext(this SqliteDataReader reader) => reader.Read();
		public static int GetColumnIndex(this SqliteDataReader reader, string name) => reader.GetOrdinal(name);
	}
}

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Runtime
{
	public class ResourceDesignerAttribute : Attribute
	{
		public bool IsApplication;
		public ResourceDesignerAttribute(string name) { }
	}
}

namespace Android.Views
{
	public class View
	{
		public event EventHandler Click;
		public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
	}
}

namespace Android.Widget
{
	public class TextView : Views.View
	{
		public event EventHandler TextChanged;
		public string Text { get; set { field = value; TextChanged?.Invoke(this, EventArgs.Empty); } } = "";
	}

	public class EditText : TextView { }
	public class Button : TextView { }

	public enum ToastLength { Short }

	public class Toast(string text)
	{
		public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new(text);
		public void Show() => Console.WriteLine("Toast: " + text);
	}
}

namespace Java.IO
{
	public class File
	{
		public string Path;
	}
}
