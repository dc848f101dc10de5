/*
 * Sets a new PIN for the stored person record. OnCreate reads every row of the Person table in
 * db_Personal.db into the fields, keeping the last row's values, and shows the phone number in the
 * header. On confirmation, the login handler deletes the database file and recreates Person with
 * one row built from those fields plus the typed PIN. It then opens MainActivity, while the forgot
 * link opens ForgotActivity instead.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using System.IO;
using Android.Content;
using Android.Telephony;
using Android.Database.Sqlite;
using Android.Database;
using Android.Runtime;
using static Android.Views.View;
using Android.Views;
using Android.Content.PM;
using Android.Text;

namespace Lannonor
{
	/// <summary>
	/// NoHistory drops this activity from the back stack once the user leaves it, so Back from
	/// MainActivity or ForgotActivity does not return here.
	/// </summary>
	[Activity(Label = "PINActivity", Icon = "@drawable/icon", Theme = "@style/android:Theme.Holo.Light.NoActionBar", NoHistory = true)]
	public class PINActivity : Activity
	{
		/// <summary>
		/// Filled from the Person table in OnCreate and written back unchanged when the database is
		/// rebuilt; they stay empty if the table has no rows.
		/// </summary>
		string surname = "";
		string imei = "";
		string email = "";
		string names = "";
		string idnumber = "";
		string phonenumber = "";
		string pin = "";
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.pin);

			// Create your application here
			Button btnlogin = FindViewById<Button>(Resource.Id.btnpinlogin);
			EditText edtPin = FindViewById<EditText>(Resource.Id.edtTextPin);
			TextView Forgot = FindViewById<TextView>(Resource.Id.txtViewForgotPIN);
			TextView hdr = FindViewById<TextView>(Resource.Id.txtViewHeader);

			var dbPath = Path.Combine(Android.App.Application.Context.FilesDir.Path , "db_Personal.db");
			var db = SQLiteDatabase.OpenOrCreateDatabase(dbPath, null);
			var myreader = db.RawQuery("SELECT * FROM Person", null);
			if (myreader.MoveToFirst())
			{
				// Each pass overwrites the fields, so with several rows only the last one
				// survives.
				do
				{
					names = myreader.GetString(myreader.GetColumnIndex("Names"));
					surname = myreader.GetString(myreader.GetColumnIndex("Surname"));
					idnumber = myreader.GetString(myreader.GetColumnIndex("IDno"));
					imei = myreader.GetString(myreader.GetColumnIndex("IMEI"));
					email = myreader.GetString(myreader.GetColumnIndex("Email"));
					phonenumber = myreader.GetString(myreader.GetColumnIndex("Phone"));
					pin = myreader.GetString(myreader.GetColumnIndex("Pin"));
				}

				while (myreader.MoveToNext());		
			}
			myreader.Close();
			db.Close();
			// With no rows, the header reads just "SET PIN for ".
			hdr.Text = "SET PIN for "+phonenumber;

			btnlogin.Click += delegate
			{
				// Input shorter than four characters, including empty, gets the same toast: "123"
				// is rejected, while "1234" reaches the confirmation dialog.
				if (edtPin.Text == "")
				{
					Toast.MakeText(this, "Wrong Pin", ToastLength.Short).Show();
				}
				else if (edtPin.Text.Length < 4)
				{
					Toast.MakeText(this, "Wrong Pin", ToastLength.Short).Show();
				}
				else
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(this);
					alert.SetTitle("PIN");
					alert.SetMessage("Your new PIN is " + edtPin.Text);
					alert.SetPositiveButton("Yes", (senderAlert, args) =>
					{
						try
						{
							var dbFileName = Path.Combine(Android.App.Application.Context.FilesDir.Path, "db_Personal.db");
							// Deleting the file removes every table in it, so the insert below
							// leaves exactly one Person row, with _ID 1 and Status "yes".
							if (File.Exists(dbFileName))
							{
								File.Delete(dbFileName);
							}
							var db = SQLiteDatabase.OpenOrCreateDatabase(dbFileName, null);
							string createPersonTable = "CREATE Table Person(_ID INTEGER PRIMARY KEY, Surname TEXT, Names TEXT, IDno TEXT, Phone TEXT, Email TEXT, IMEI TEXT, Pin TEXT, Status TEXT) ";
							db.ExecSQL(createPersonTable);
							ContentValues insertValues = new ContentValues();
							insertValues.Put("_ID", 1);
							insertValues.Put("Surname", surname);
							insertValues.Put("Names", names);
							insertValues.Put("IDno", idnumber);
							insertValues.Put("Phone", phonenumber);
							insertValues.Put("Email", email);
							insertValues.Put("IMEI", imei);
							// The PIN is read from the box when Yes is pressed; the other values
							// come from the fields captured in OnCreate.
							insertValues.Put("Pin", edtPin.Text);
							insertValues.Put("Status", "yes");
							db.Insert("Person", null, insertValues);
							db.Close();
							StartActivity(typeof(MainActivity));
						}
						catch (Exception ex)
						{
							Toast.MakeText(this, ex.ToString(), ToastLength.Short).Show();
						}
					});
					alert.SetNegativeButton("Cancel", (senderAlert, args) =>
					{
						Toast.MakeText(this, "Cancelled!", ToastLength.Short).Show();
						// Clearing the box makes the user type the PIN again before another
						// attempt.
						edtPin.Text = "";
					});
					Dialog dialog = alert.Create();
					dialog.Show();
				}
			};
			
		


			edtPin.TextChanged += delegate
			{			
			};
			Forgot.Click += delegate
			{
				StartActivity(typeof(ForgotActivity));
			};


		}
	}
}
