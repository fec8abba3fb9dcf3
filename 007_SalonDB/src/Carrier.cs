/*
 * Carrier rows (Id, Name, Url) together with the SQL that reads, inserts, updates, deletes and
 * seeds them. GetCarrierInfo fills a caller's list, while Add, Update and Delete act on this
 * instance's own properties. Add writes the new row's Id back into Id, so a later Update or Delete
 * targets that row. CreateTable builds the table, then seeds it through UpdateTable and
 * InsertCarrierToDB. Each database method creates its own DB instance and calls DbClose in a
 * finally block, so early returns inside the try still reach it, and caught exceptions are shown
 * in a message box and returned as false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SqlClient;


namespace SalonDB {
  public class Carrier {
    private int id;
    private string name;
    private string url;

    public int Id {
      get {
        return id;
      }
      set {
        id = value;
      }
    }
    public string Name {
      get {
        return name;
      }
      set {
        name = value;
      }
    }
    public string Url {
      get {
        return url;
      }
      set {
        url = value;
      }
    }
    /// <summary>
    /// Runs before each row in GetCarrierInfo so that a NULL Name or Url becomes an empty string
    /// instead of keeping the previous row's value.
    /// </summary>
    private void CarrierValue_Clear() {
      this.id = 0;
      this.name = string.Empty;
      this.url = string.Empty;
    }

    /// <summary>
    /// Clears carrierList, loads each row into this instance's properties and adds a copy, so
    /// afterwards this instance holds the last row's values. Returns false if DbConnect returns
    /// false or an exception occurs, in which case the list may hold only the rows read so far.
    /// </summary>
    public bool GetCarrierInfo(List<Carrier> carrierList) {
      bool bRet = false;
      carrierList.Clear();
      SqlDataReader dr;
      DB db = new DB();
      try {
        if (db.DbConnect()) {
          db.DbOpen();
          db.DbCommand("SELECT * FROM carriers");
          dr = db.DbExecuteReader();
          while (dr.Read()) {
            CarrierValue_Clear();
            Id = Convert.ToInt32(dr["Id"]);
            if (dr["Name"] != DBNull.Value) {
              Name = dr["Name"].ToString();
            }
            if (dr["Url"] != DBNull.Value) {
              Url = dr["Url"].ToString();
            }
            carrierList.Add(new Carrier() { Id = Id, Name = Name, Url = Url });
          }
          bRet = true;
          dr.Close();
        }
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message, "Error : GetCarrierInfo", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }
      finally {
        db.DbClose();
      }

      return bRet;
    }

    public bool AddCarrierToDB() {
      bool bRet = false;
      DB db = new DB();
      try {
        if (db.DbConnect()) {
          db.DbOpen();
          string cmd;
          // Only non-null properties become columns; e.g. Name "A" with Url null builds INSERT
          // INTO carriers (Name ) VALUES ( @Name), leaving Url unset. An empty string is not null
          // and is inserted as is.
          cmd = "INSERT INTO carriers (";
          if (Name != null) {
            cmd += "Name";
          }
          if (Url != null) {
            cmd += Name != null ? ", Url" : "Url";
          }
          cmd += " ) VALUES ( ";
          if (Name != null) {
            cmd += "@Name";
          }
          if (Url != null) {
            cmd += Name != null ? ", @Url" : "@Url";
          }
          cmd += ")";
          // With both values null the column list would be empty, which is not valid SQL, so the
          // whole statement is replaced.
          if (Name == null && Url == null) {
            cmd = "INSERT INTO carriers DEFAULT VALUES";
          }

          SqlCommand sCmd = new SqlCommand(cmd, db.conn);
          if (Name != null) {
            sCmd.Parameters.AddWithValue("@Name", Name);
          }

          if (Url != null) {
            sCmd.Parameters.AddWithValue("@Url", Url);
          }
          if (sCmd.ExecuteNonQuery() == 0) {
            return false;
          }


          // Matching is by Name and Url; rows are read in Id order, so with duplicate rows the
          // newest one's Id wins.
          string sSelect = "SELECT * FROM carriers ";
          // 1 = 1 lets every optional filter start with AND; with Name and Url both null there is
          // no filter, and Id ends as the highest Id in the table.
          sSelect += "WHERE 1 = 1 ";
          if (Name != null) {
            sSelect += "AND Name = @Name ";
          }
          if (Url != null) {
            sSelect += "AND Url = @Url ";
          }
          sSelect += "ORDER BY Id";

          SqlCommand selectCmd = new SqlCommand(sSelect, db.conn);
          if (Name != null) {
            selectCmd.Parameters.AddWithValue("@Name", Name);
          }
          if (Url != null) {
            selectCmd.Parameters.AddWithValue("@Url", Url);
          }

          selectCmd.ExecuteNonQuery();
          SqlDataReader dr = selectCmd.ExecuteReader();
          // bRet becomes true only if at least one matching row comes back.
          while (dr.Read()) {
            Id = Convert.ToInt32(dr["Id"]);
            bRet = true;
          }
        }
      }
      catch (Exception ex) {
        bRet = false;
        MessageBox.Show(ex.Message, "Error : AddCarrierToDB", MessageBoxButton.OK, MessageBoxImage.Error);
      }
      finally {
        db.DbClose();
      }

      return bRet;
    }
    public bool UpdateCarrierToDB() {
      bool bRet = false;
      DB db = new DB();
      // Id 0 is treated as an unsaved carrier: nothing is written and the call still reports
      // success.
      if (Id == 0) {
        return true;
      }
      try {
        if (db.DbConnect()) {
          db.DbOpen();

          string cmd;
          cmd = "UPDATE carriers ";
          cmd += "SET ";
          // Null properties are left out of SET, so this method cannot clear a column to NULL;
          // e.g. Name null with Url "u" gives UPDATE carriers SET Url = @Url WHERE Id = @Id.
          if (Name != null) {
            cmd += "Name = @Name ";
          }
          if (Url != null) {
            cmd += Name != null ? ", Url = @Url " : "Url = @Url ";
          }
          // Name = Name keeps the SET clause non-empty when there is nothing to change; the row is
          // still counted, so success still means the Id exists.
          if (Name == null && Url == null) {
            cmd += "Name = Name ";
          }
          cmd += "WHERE Id = @Id";
          SqlCommand sCmd = new SqlCommand(cmd, db.conn);
          sCmd.Parameters.AddWithValue("@Id", Id);
          if (Name != null) {
            sCmd.Parameters.AddWithValue("@Name", Name);
          }
          if (Url != null) {
            sCmd.Parameters.AddWithValue("@Url", Url);
          }

          if (sCmd.ExecuteNonQuery() == 0) {
            return false;
          }
          bRet = true;
        }
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message, "Error : UpdateCarrierToDB", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }
      finally {
        db.DbClose();
      }
      return bRet;
    }
    public bool DeleteCarrierToDB() {
      bool bRet = false;
      DB db = new DB();
      try {
        if (db.DbConnect()) {
          db.DbOpen();

          string cmd = "DELETE FROM carriers ";
          cmd += "WHERE Id = " + Id;
          db.DbCommand(cmd);
          // Success is reported once the command call returns without an exception, whatever
          // number of rows it removed.
          bRet = true;
        }
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message, "Error : DeleteCarrierToDB", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }
      finally {
        db.DbClose();
      }
      return bRet;
    }

    public static bool CreateTable() {
      string cmd = string.Empty;
      try {
        // Column definitions are passed as one string, and that string is echoed in the error
        // message. IDENTITY(1,1) numbers Id from 1 in steps of 1. Seeding runs only when the table
        // step reports success.
        cmd = "Id bigint IDENTITY(1,1)  ";
        cmd += ", Name nvarchar(250) ";
        cmd += ", Url nvarchar(250) ";
        DBManager DBMan = new DBManager();
        if (!DBMan.CreateTableInDB("Carriers", cmd)) {
          return false;
        }
        if (!UpdateTable()) {
          return false;
        }
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message + "\n\n" + cmd, "Error : CreateTable (Carrier)"
                        , MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      return true;
    }

    public static bool UpdateTable() {
      string cmd = string.Empty;
      DB db = new DB();
      try {
        // Seeds the preset carriers in order and stops at the first one that InsertCarrierToDB
        // reports as failed; rows inserted before it remain.
        if (!InsertCarrierToDB("AT&T", "txt.att.net")) {
          return false;
        }
        if (!InsertCarrierToDB("Verizon", "vtext.com")) {
          return false;
        }
        if (!InsertCarrierToDB("T-Mobile", "tmomail.net")) {
          return false;
        }
        if (!InsertCarrierToDB("Sprint", "messaging.sprintpcs.com")) {
          return false;
        }
        if (!InsertCarrierToDB("Metro PCS", "mymetropcs.com")) {
          return false;
        }
        if (!InsertCarrierToDB("Helio", "messaging.sprintpcs.com")) {
          return false;
        }
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message + "\n\n" + cmd, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      return true;
    }

    public static bool InsertCarrierToDB(string sName, string sUrl) {
      DB db = new DB();
      try {
        if (db.DbConnect()) {
          db.DbOpen();
          // The existence check compares Name only, so a rerun skips names already present even if
          // their Url differs, and two names that share one Url each get a row.
          SqlCommand cmd = new SqlCommand("IF NOT EXISTS(SELECT * FROM Carriers WHERE Name = @Name ) " +
                                          "BEGIN " +
                                          "INSERT INTO Carriers " +
                                          "(Name, Url )VALUES (@Name, @Url)" +
                                          "END", db.conn);
          if (sName != null) {
            cmd.Parameters.AddWithValue("@Name", sName);
          }
          if (sUrl != null) {
            cmd.Parameters.AddWithValue("@Url", sUrl);
          }
          if (cmd.ExecuteNonQuery() == 0) {
            return false;
          }
        }
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message, "Error : InsertCarrierToDB", MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      finally {
        db.DbClose();
      }
      return true;
    }
  }
}
