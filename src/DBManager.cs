/*
 * Wraps one SQLite connection to a database file in Unity's persistent data path and carries out
 * the game's reads and writes: creating tables and seeding players, the active user and language,
 * star scores, user profiles, installed notebook versions and recorded packages. The constructor
 * opens the file, and CreateDatabase must run before any query, since every table is created
 * there. Many methods take the user id or language from GameState.Instance instead of parameters,
 * so GameState must hold the active user before scores are read or saved. The single-row tables
 * ActiveUser and LanguajeUser are kept by updating every row when any exists, else inserting one.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SQLite4Unity3d;
using System.Linq;

public class DBManager : MonoBehaviour {
	
	/// <summary>
	/// Opened once in the constructor and shared by every method below.
	/// </summary>
	private SQLiteConnection _connection;

	// CONSTRUCTOR AND DATABASE CONNECTION
	// ---------------------------------------------
	public DBManager() {
		
		var database = GetDatabaseName();	// Get the database name dependent on the platform
		
		// Path to our current database
		var filepath = string.Format("{0}/{1}", Application.persistentDataPath, database);
		
		// Check if database exists in persistent route
		if(!File.Exists(filepath))
		{
			Debug.Log("Database not in Persistent path");
			
			Debug.Log("Database written");
		}
		// With Create among the flags, SQLite makes a new empty file at filepath when none exists,
		// so a fresh install has no tables until CreateDatabase runs.
		_connection = new SQLiteConnection(filepath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite, false);
		
		// ----------------------------------------------
	}

	// Get Name specific to each device
	private static string GetDatabaseName() {
		
		// The same file name is returned on every platform, so only persistentDataPath makes the
		// full path differ between devices.
		return "tempDatabase.db";
	}


	/// <summary>
	/// Every statement is CREATE TABLE IF NOT EXISTS, so calling this again on an existing database
	/// adds nothing; initUsersTable still re-checks the user count each time.
	/// </summary>
	public void CreateDatabase() {

		string postMessage = string.Empty;	// Used to print a message
		//// SQL needed to create tables if not already existing
		const string createTableMarcadores = "CREATE TABLE IF NOT EXISTS " +
			"Marcadores (usuario INTEGER, cuaderno TEXT, ficha TEXT, " +
			"puntuacion INTEGER, level INTEGER);";
		
		const string createTableCuadernosComprados = "CREATE TABLE IF NOT EXISTS " +
			"CuadernosComprados (codigoCuaderno TEXT, versionDescargada INTEGER);";

		const string createUserTableQuery = "CREATE TABLE IF NOT EXISTS " +
			"Usuarios (usuario INTEGER, nombre TEXT, edad INTEGER," +
				" colorPiel TEXT, pelo TEXT, ropa TEXT, accesorios TEXT,accesorios2 TEXT,accesorios3 TEXT, cara TEXT, level INTEGER,  cumple TEXT);";
		
		const string createTablePaquetesDescargados = "CREATE TABLE IF NOT EXISTS " +
			"PaquetesDescargados (idPaquete TEXT);";
		
		const string createActiveUser = "CREATE TABLE IF NOT EXISTS " + 
			"ActiveUser (usuario INTEGER);";
		
		const string createrespuestasUser = "CREATE TABLE IF NOT EXISTS " + 
			"Respuestas (usuario INTEGER, cuaderno TEXT, ficha TEXT, respuesta TEXT);";

		const string createLanguajeUser = "CREATE TABLE IF NOT EXISTS " + 
			"LanguajeUser (idioma TEXT);";	
		
		const string createLicToken = "CREATE TABLE IF NOT EXISTS " + 
			"LicenciasCompradas (purchased INTEGER, username TEXT, password TEXT, fechaActivacion TEXT, fechaCaducidad TEXT);";	

		//--------------------------------
		// CREATE TABLES
		//--------------------------------
		postMessage = string.Empty;	// Reset message
		// All statements share one try, so the first one that throws skips every later table; the
		// exception text only goes to the log and is not rethrown.
		try {

			_connection.Execute(createActiveUser);
			_connection.Execute(createTableMarcadores);
			_connection.Execute(createTableCuadernosComprados);
			_connection.Execute(createUserTableQuery);

			// Usuarios must already exist here, because initUsersTable counts its rows to decide
			// whether to seed.
			initUsersTable ();

			_connection.Execute(createTablePaquetesDescargados);
			_connection.Execute(createrespuestasUser);
			
			_connection.Execute(createLanguajeUser);	
			_connection.Execute(createLicToken);
		} 
		catch (Exception e) {
			postMessage += string.Concat("\n", string.Format("Test Fail with Exception {0}", e.ToString()));
			postMessage += "\n on WebPlayer it must give an exception, it's normal.";
		}
		// postMessage stays empty when every statement succeeded.
		Debug.Log (" >>>>>>>>>> Mensaje de base de datos: " + postMessage);

	}


	// DATABASE INFO
	//------------------------------------------------------------------

	public string GetActiveLanguajeFromBD() {

		string languaje = "ES";
		// Counting first keeps FirstOrDefault from returning null on an empty table; with no row
		// the default "ES" is returned.
		if (_connection.Table<LanguajeUser>().Count()>0)
		{
			languaje = _connection.Table<LanguajeUser>().FirstOrDefault().idioma;	
		}
		return languaje;
		
	}


	/// <summary>
	/// Update-or-insert for the language row: with rows present, the UPDATE has no WHERE and sets
	/// idioma on every row; otherwise one row is inserted. grabado ends true on both paths.
	/// </summary>
	public bool SaveActiveLanguajeBD () {
		
		bool grabado = false;
		int filas = _connection.Table<LanguajeUser>().Count();
		
		if (filas > 0)  { // la podriamos actualizar
			string stringQuery = "UPDATE LanguajeUser SET idioma=?;";
			
			// The value comes from GameState, so ActiveUserLanguaje must be set before this call;
			// a null there is stored as NULL.
			_connection.Execute(stringQuery, GameState.Instance.ActiveUserLanguaje);
			grabado = true;
			Debug.Log("numero filas "+filas + "Updateo");
		}
		else {		// inseertar
			
			string stringInsert = "INSERT INTO LanguajeUser (idioma) VALUES (?);";
			
			_connection.Execute(stringInsert, GameState.Instance.ActiveUserLanguaje);
			Debug.Log("numero filas "+filas + "creo");
			grabado = true; 
		}  
		
		return grabado;
	}

	/// <summary>
	/// Removes every score row of the given user across all cuadernos, fichas and levels; a user
	/// with no rows is left as is.
	/// </summary>
	public void removeScoresForUser(int userID){

		string query = "delete from Marcadores where usuario = ?;";
		_connection.Execute(query, userID);
	}

	/// <summary>
	/// Sums puntuacion over the active user's rows for this ficha across all cuadernos and levels;
	/// rows with 2 and 3 give 5, and no rows give 0.
	/// </summary>
	public int ScoreForSheet(string sheet)
	{
		string stringQuery = "select * from Marcadores where usuario = ? and ficha = ?;";
		
		IEnumerable<Marcadores> marcadores= _connection.Query<Marcadores>(stringQuery, GameState.Instance.ActiveUserID, sheet);
		
		int totalScore = 0;
		foreach (Marcadores marcador in marcadores)
		{
			totalScore += marcador.puntuacion;
		}
		return totalScore;

	}

	/// <summary>
	/// Same summing loop as ScoreForSheet, filtered by level instead of ficha; the overload below
	/// filters by cuaderno. All three use GameState.Instance.ActiveUserID, not a parameter.
	/// </summary>
	public int CalculateStars(int level){

		string stringQuery = "select * from Marcadores where usuario = ? and level = ?;";
		
		IEnumerable<Marcadores> marcadores= _connection.Query<Marcadores>(stringQuery, GameState.Instance.ActiveUserID, level);
		
		int totalScore = 0;
		foreach (Marcadores marcador in marcadores)
		{
			totalScore += marcador.puntuacion;
		}
		return totalScore;
	}

	public int CalculateStars(string cuaderno){
	
		string stringQuery = "select * from Marcadores where usuario = ? and cuaderno = ?;";
		
		IEnumerable<Marcadores> marcadores= _connection.Query<Marcadores>(stringQuery, GameState.Instance.ActiveUserID, cuaderno);
		
		int totalScore = 0;
		foreach (Marcadores marcador in marcadores)
		{
			totalScore += marcador.puntuacion;
		}
		return totalScore;
	}

	/// <summary>
	/// Keeps the best star count per user, cuaderno, ficha and level: inserts when no row matches,
	/// updates only when rec.Stars beats the stored value, and returns false when the stored value
	/// is equal or higher.
	/// </summary>
	public bool SaveRecordScore (RecordScore rec) {

		Debug.Log("SaveRecordScore");
		bool puedograbar = false;
		string stringQuery = "SELECT * FROM Marcadores where usuario = ? and cuaderno = ? and ficha = ? and level = ?";
		
		// The row count decides insert versus update; the same query runs again below to read the
		// stored score.
		int filas =  _connection.Query<Marcadores>(stringQuery, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Level).Count;

		Debug.Log("SaveRecordScore: "+ filas);
		if (filas > 0)   { // la podriamos actualziar
			Debug.Log("resultado SaveRecordScore: "+ filas);
			IEnumerable<Marcadores> marcadores= _connection.Query<Marcadores>(stringQuery, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Level);

			int expersonal = 0;
			// If several rows match, the last one read counts as the stored score. Example: stored
			// 2 and rec.Stars 3 updates to 3; rec.Stars 2 changes nothing and returns false.
			foreach (Marcadores marcador in marcadores)
			{
				expersonal = marcador.puntuacion; 
			}

			if (expersonal < rec.Stars)
			{
				string stringUpdate= "UPDATE Marcadores set puntuacion =? where usuario = ? and cuaderno =? and ficha=? and level =?;";
				// The WHERE repeats the same four keys, so every matching row gets the new score.
				_connection.Execute(stringUpdate, rec.Stars, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Level);
				puedograbar = true;
			}
			
		}
		else {		// inseertar
			Debug.Log("No tiene, hay que insertar SaveRecordScore");
			string stringInsert = "INSERT INTO Marcadores (usuario, cuaderno, ficha, puntuacion, level) VALUES (?, ?, ?, ?, ?);";
			
			_connection.Execute(stringInsert, GameState.Instance.ActiveUserID, rec.Workbook, rec.Sheet, rec.Stars, rec.Level);
			
			puedograbar = true;
		} 
		 
		return puedograbar;
	}

	// USUARIOS
	// ------------------------------------------------------------
	// para inicializar la tabla de usuario si no existe ninguno
	public void initUsersTable() {

		// Seeds six default players only when the table is empty; a table with any row is left
		// untouched, so removed players come back only once no users remain at all.
		string stringQuery = "SELECT count(*) FROM USUARIOS;";
		
		int numUsers = _connection.ExecuteScalar<int>(stringQuery);
		
		if (numUsers > 0)  { // ya hay usuarios
			return;
		}
		else {		// todavía no hay usuarios inicializados so we create some
			for (int i=0;i<6; i++) {

				// Values are written into the SQL text from the loop counter: for i = 2 the row
				// gets usuario 2, nombre 'JUGADOR 3', pelo 'pelo_03', face 'cara_01' and level 1.
				string stringInsert = "INSERT INTO USUARIOS (usuario, nombre, edad, colorPiel, pelo, ropa, accesorios, accesorios2, accesorios3, cara, level, cumple) VALUES ("+i+", 'JUGADOR "+(i+1).ToString()+"', '3', '1,0.89,0.812', 'pelo_0"+(i+1).ToString()+"', '0', '0', '0', '0', 'cara_01', "+1+", '01/01/2000');";

				Debug.Log("Query creacion users: "+stringInsert);
				_connection.Execute(stringInsert);
			}
		}
	}

	/// <summary>
	/// Returns 0 when no active user was ever saved, which is also the id the seeding loop gives
	/// its first player.
	/// </summary>
	public int GetActiveUserFromBD() {
		
		int idUserActivo = 0;
		if (_connection.Table<ActiveUser>().Count()>0)
		{
			idUserActivo = _connection.Table<ActiveUser>().FirstOrDefault().usuario;	
		}
		return idUserActivo;

	}
	
	/// <summary>
	/// Stores GameState.Instance.ActiveUserID with the same update-or-insert as the language row;
	/// setActiveUser does the same for an explicit id and then refreshes GameState.
	/// </summary>
	public bool SaveActiveUserBD () {

		bool grabado = false;
		int filas = _connection.Table<ActiveUser>().Count();
		
		if (filas > 0)  { // la podriamos actualizar
			string stringQuery = "UPDATE ActiveUser SET usuario=?;";
			
			_connection.Execute(stringQuery, GameState.Instance.ActiveUserID);
			grabado = true;
			Debug.Log("numero filas "+filas + "Updateo");
		}
		else {		// inseertar
				
			string stringInsert = "INSERT INTO ActiveUser (usuario) VALUES (?);";
			
			_connection.Execute(stringInsert, GameState.Instance.ActiveUserID);
			Debug.Log("numero filas "+filas + "creo");
			grabado = true; 
		} 

		return grabado;
	}

	public bool setActiveUser (int userID) {
		
		bool grabado = false;
		int filas = _connection.Table<ActiveUser>().Count();
		
		if (filas > 0)  { // la podriamos actualizar
			string stringQuery = "UPDATE ActiveUser SET usuario=?;";
			
			_connection.Execute(stringQuery, userID);
			grabado = true;
			Debug.Log("numero filas "+filas + "Updateo");
		}
		else {		// inseertar
			
			string stringInsert = "INSERT INTO ActiveUser (usuario) VALUES (?);";
			
			_connection.Execute(stringInsert, userID);
			Debug.Log("numero filas "+filas + "creo");
			grabado = true; 
		} 
		
		// ActiveUserID is set before ReadUserInfo, whose First() throws when no Usuarios row has
		// this id; in that case the database and ActiveUserID are already changed but CurrentUser
		// keeps its old value.
		GameState.Instance.ActiveUserID = userID;
		GameState.Instance.CurrentUser = ReadUserInfo (userID);
		
		return grabado;
	}


	// USUARIOS
	// -----------------------------------------------------------------------------------------
	public  bool SaveUserInfo (UserInfo user) {

		// Callers keep user.UserID equal to the active id: the existence check and the INSERT use
		// GameState's ActiveUserID, while the UPDATE filters by user.UserID. The update writes
		// every profile field; the insert stores only name, age, level and birthday, with empty
		// colour, hair and clothes, accessories '0' and face 'cara_01'.
		bool grabado;
		Debug.Log("*********SAVE USER: "+user.Name+ "*********");
		
		// success default
		grabado = false;

		//comprobamos si exisiste este user
		if (_connection.Table<Usuarios> ().Where (x => x.usuario == GameState.Instance.ActiveUserID).Count () > 0) {
			
			//ACTUALIZAR
			string stringQuery = "update Usuarios set nombre = ?, edad = ?, colorPiel = ?, pelo = ?, ropa = ?,accesorios = ?,accesorios2 = ?,accesorios3 = ?, cara = ?, level = ?, cumple = ? where usuario = ?;";
			Debug.Log (stringQuery);
			_connection.Execute (stringQuery, user.Name, user.Age, user.ColorBody, user.AvatarHair, user.AvatarClothes, user.AvatarItem1, user.AvatarItem2, user.AvatarItem3, user.AvatarFace, user.Level, user.Birth, user.UserID);
			grabado = true;
		} else {
			// INSERTAR
			

			string stringInsert = "INSERT INTO Usuarios (usuario, nombre, edad, colorPiel, pelo, ropa, accesorios, accesorios2, accesorios3, cara, level, cumple) values (?, ?, ?, '', '', '', '0','0', '0', 'cara_01', ?, ?)";
			
			Debug.Log (stringInsert);
			_connection.Execute (stringInsert, GameState.Instance.ActiveUserID, user.Name, user.Age, user.Level, user.Birth);
			grabado = true;
			
		}
		
		return grabado;
	}


	/// <summary>
	/// Copies one Usuarios row field by field into a new UserInfo; callers must pass an id that has
	/// a row, or First() throws.
	/// </summary>
	public UserInfo ReadUserInfo (int userID) {

		UserInfo user = new UserInfo ();

		Usuarios userDB = _connection.Table<Usuarios>().Where (x => x.usuario == userID).First();

		user.UserID = userDB.usuario;
		user.Name = userDB.nombre;
		user.Age = userDB.edad;
		user.ColorBody = userDB.colorpiel;
		user.AvatarHair = userDB.pelo;
		user.AvatarClothes = userDB.ropa;
		user.AvatarItem1 = userDB.accesorios;
		user.AvatarItem2 = userDB.accesorios2;
		user.AvatarItem3 = userDB.accesorios3;
		user.AvatarFace = userDB.cara;
		user.Birth = userDB.cumple;
		user.Level = userDB.level;

		return user;
	}

	/// <summary>
	/// Applies the same field mapping as ReadUserInfo to every Usuarios row, in the order SQLite
	/// returns them; an empty table gives an empty list.
	/// </summary>
	public List<UserInfo> getAllUsers () {
		
		List<UserInfo> allValues = new List<UserInfo>();
		 
		IEnumerable<Usuarios> users = _connection.Table<Usuarios>();
		foreach (Usuarios u in users) {
		
			UserInfo user = new UserInfo ();
			user.UserID = u.usuario;
			user.Name = u.nombre;
			user.Age = u.edad;
			user.ColorBody = u.colorpiel;
			user.AvatarHair = u.pelo;
			user.AvatarClothes = u.ropa;
			user.AvatarItem1 = u.accesorios;
			user.AvatarItem2 = u.accesorios2;
			user.AvatarItem3 = u.accesorios3;
			user.AvatarFace = u.cara;
			user.Birth = u.cumple;
			user.Level = u.level; 

			allValues.Add(user);
		}
		
		return allValues;
	}

	//CUADERNOS
	public  bool SavePurchasedNotebook (string notebookID, int version) {

		// Inserts a notebook only when its code is not stored yet; for a known code the old
		// version stays and false is returned, so version changes go through
		// updateNotebookVersion.
		bool grabado = false;

		string stringQuery = "SELECT count(*) FROM CuadernosComprados WHERE codigoCuaderno = ?;";
		
		int filas = _connection.ExecuteScalar<int>(stringQuery, notebookID);
		
		if (filas <= 0)  { // inseertar
			
			string stringInsert = "INSERT INTO CuadernosComprados" +
				"(codigoCuaderno,versionDescargada) values " +
				"(?, ?);";
			
			_connection.Execute(stringInsert, notebookID, version);

			grabado = true;
		} 

		return grabado;
	}
	
	/// <summary>
	/// Sets the version on every row with this code and returns true even when no row matched, as
	/// the affected-row count from Execute is not checked.
	/// </summary>
	public  bool updateNotebookVersion (string notebookID, int version) {
		
		bool grabado = false;

		string stringUpdate = "UPDATE CuadernosComprados SET versionDescargada =" +
			"? WHERE codigoCuaderno = ?;";
			
		_connection.Execute(stringUpdate, version, notebookID);
		
		grabado = true;

		return grabado;
	}

	/// <summary>
	/// Converts each CuadernosComprados row into a NotebookVersion; an empty table gives an empty
	/// list.
	/// </summary>
	public List<NotebookVersion> getInstalledWorkbookVersions() {

		List<NotebookVersion> allEntries = new List<NotebookVersion>();
		
		IEnumerable<CuadernosComprados> allEntriesDB = _connection.Table<CuadernosComprados>();
		foreach (CuadernosComprados u in allEntriesDB) {
			
			NotebookVersion userVersion = new NotebookVersion ();
			userVersion.Identifier = u.codigoCuaderno;
			userVersion.Version = u.versionDescargada;
		
			allEntries.Add(userVersion);
		}
		
		return allEntries;
	}

	// PAQUETES
	//--------------------------------------------------
	public bool insertPaqueteComprado (string paquete) {

		// Adds a package id once: returns true after inserting, false when the id is already
		// stored.
		Debug.Log ("Insertando paquete  compra..."); 
		bool grabado = false;

		string query = "SELECT * FROM PaquetesDescargados WHERE idPaquete=?;";

		int numFilas = _connection.Query<RecordPaqueteDescargado>(query, paquete).Count;

		if (numFilas == 0) {		// noo existe
			string query2 = "INSERT INTO PaquetesDescargados (idPaquete) VALUES (?);";
			
			_connection.Execute(query2, paquete);
			
			grabado = true; 
		}
		return grabado;
	}

	/// <summary>
	/// Runs the same lookup as insertPaqueteComprado and reports whether any row matched.
	/// </summary>
	public bool isPaqueteComprado (string paquete) {

		string query = "SELECT * FROM PaquetesDescargados WHERE idPaquete=?;";
		
		int numFilas = _connection.Query<RecordPaqueteDescargado>(query, paquete).Count;
		
		if (numFilas > 0) {		
			return true;
		}
		return false;
	}
}
