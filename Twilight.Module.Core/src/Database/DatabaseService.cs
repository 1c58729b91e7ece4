/*
 * Keeps one SQLite project file open at a time and handles creating it, opening it, importing test
 * results into it, and committing, rolling back or copying its changes. Load is the central step:
 * CreateNew, Save and SaveAs all end by calling it. Load opens the connection and clears the
 * modified flag. It installs a SQL tracer that sets the flag again on writes, begins a transaction
 * and records a save point. Writes made through Database stay inside that transaction until Save
 * or SaveAs commits them or Rollback returns to the save point. Both import methods raise
 * ImportProgress for each file, write inside a nested transaction, and publish the imported
 * results through the event aggregator.
 */
using Prism.Events;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Fiber;
using Twilight.Module.Core.Models.Network;
using Twilight.Module.Core.Models.NetworkTest;
using Twilight.Module.Core.Models.OTDR;
using Twilight.Module.Core.TPDFileParsers;
using Unity;
using TraceData = Twilight.Module.Core.Models.OTDR.TraceData;
using EventData = Twilight.Module.Core.Models.OTDR.EventData;
using EventData1 = Twilight.Module.Core.Models.OTDR.EventData1;
using EventData2 = Twilight.Module.Core.Models.OTDR.EventData2;
using TraceData1 = Twilight.Module.Core.Models.OTDR.TraceData1;
using TraceData2 = Twilight.Module.Core.Models.OTDR.TraceData2;

namespace Twilight.Module.Core.Database
{
	public class DatabaseService : IDatabaseService
	{
		/// <summary>
		/// Returns the current connection, which is null after CloseDatabase until Load or
		/// CreateNew opens another file, so callers must not use it in between.
		/// </summary>
		public SQLiteConnection Database { get => _db; }
		public event EventHandler DatabaseLoaded;
		public event EventHandler DatabaseClosed;
		public event EventHandler<ProgressEventArgs> ImportProgress;

		private SQLiteConnection _db;
		private readonly IUnityContainer _container;
		private readonly IEventAggregator _event;
		private readonly string DEFAULT_DATABASE;
		private string _tempfile = Path.GetTempFileName();
		private readonly IAppSettingService _appSetting;

		public DatabaseService(IUnityContainer container, IEventAggregator @event, IAppSettingService appSetting)
		{
			_container = container;
			_event = @event;
			_appSetting = appSetting;
			// LoadDefault deletes and recreates this file at this fixed path under the user's
			// personal folder.
			DEFAULT_DATABASE = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TestDataPro\default.tpp");
		}

		private string _originalfile;
		public string Filename => _originalfile;

		/// <summary>
		/// Set by the tracer installed in Load whenever executed SQL looks like a write, and
		/// cleared by Load and CloseDatabase.
		/// </summary>
		private bool _isModified;
		public bool IsModified => _isModified;

		/// <summary>
		/// Name of the save point taken right after Load begins its transaction; Rollback returns
		/// to it.
		/// </summary>
		private string _savePoint;
		public string SavePoint => _savePoint;

		/// <summary>
		/// Only builds a file that does not exist yet; for an existing path it returns false and
		/// leaves the current connection alone.
		/// </summary>
		public bool CreateNew(string filepath)
		{
			if (!File.Exists(filepath))
			{
				_db = new SQLiteConnection(filepath);
				CreateTables();

				//Insert TestProProject
				CreateTestProProject(filepath);

				// The tables and first rows are written before any explicit transaction exists,
				// then the file is reopened through Load so it gets tracing, the transaction and
				// the save point like any other opened file.
				_db.Close();
				Load(filepath);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the project record and the root hierarchy node, both named after the file name
		/// without extension, so "C:\data\site.tpp" gives "site". Load reads the project record by
		/// primary key 1, so in a new file it must be the first row inserted. The version stamped
		/// here, V_3_7_0_0, is one that IsVersionCompatible accepts.
		/// </summary>
		private void CreateTestProProject(string filepath)
		{
			TestProProject testProProject = new TestProProject
			{
				Name = Path.GetFileNameWithoutExtension(filepath),
				Version =DatabaseVersion.V_3_7_0_0,
				CreatedOn = DateTime.Now
			};

			_db.Insert(testProProject);

			Hierarchy root = new Hierarchy
			{
				Name = Path.GetFileNameWithoutExtension(filepath),
				Level = HierarchyLevel.Root
			};
			_db.Insert(root);
		}

		/// <summary>
		/// Runs on every Load as well as for new files. sqlite-net's CreateTable creates a missing
		/// table and adds missing columns to an existing one, so older files gain new schema here.
		/// A model type not listed here gets no table.
		/// </summary>
		private void CreateTables()
		{
			_db.CreateTable<TestProProject>();
			_db.CreateTable<TestResult>();
			_db.CreateTable<DeviceInfo>();
			_db.CreateTable<ProbeInfo>();
			_db.CreateTable<AQTestResult>();
			_db.CreateTable<CuTestResult>();
			_db.CreateTable<CopperCable>();
			_db.CreateTable<CopperConnector>();
			_db.CreateTable<CopperLimit>();
			_db.CreateTable<ValidatorLimit>();
			_db.CreateTable<WiremapResult>();
			_db.CreateTable<WireResult>();
			_db.CreateTable<SNRResult>();
			_db.CreateTable<PoEResult>();
			_db.CreateTable<LengthResult>();
			_db.CreateTable<DCResistanceResult>();
			_db.CreateTable<DelayResult>();
			_db.CreateTable<RFResult>();
			_db.CreateTable<MVTestResult>();
			_db.CreateTable<Hierarchy>();
			_db.CreateTable<FxTestResult>();
			_db.CreateTable<FiberCable>();
			_db.CreateTable<FiberConnector>();
			_db.CreateTable<FiberLimit>();
			_db.CreateTable<FiberNetworkLimit>();
			_db.CreateTable<FiberLossResult>();
			_db.CreateTable<FiberReference>();
			_db.CreateTable<FiberReferenceResult>();
			_db.CreateTable<NwTestResult>();
			_db.CreateTable<DevInfo>();
			_db.CreateTable<PingInfo>();
			_db.CreateTable<NetDiscInfo>();
			_db.CreateTable<VLanInfo>();
			_db.CreateTable<Limit>();
			_db.CreateTable<IspeedData>();
			_db.CreateTable<SwitchData>();
			_db.CreateTable<Wifi>();
			_db.CreateTable<Servers>();
			_db.CreateTable<Devices>();
			_db.CreateTable<SwitchRouters>();
			_db.CreateTable<Testpros>();
			_db.CreateTable<VLanIds>();
			_db.CreateTable<InternetSpeedDataParam>();
			_db.CreateTable<SwitchDataParam>();
			_db.CreateTable<Aps>();
			_db.CreateTable<ApChannels>();
			_db.CreateTable<ApDBMs>();
			_db.CreateTable<OTDRTestResult>();
			_db.CreateTable<TraceData1>();
			_db.CreateTable<EventData1>();
			_db.CreateTable<TraceData2>();
			_db.CreateTable<EventData2>();
			_db.CreateTable<TraceData>();
			_db.CreateTable<EventData>();
			_db.CreateTable<UITable>();
		}

		/// <summary>
		/// Imports raw result files, skipping any whose base file name already exists as a
		/// TestResult UUID in the database. The check runs against the database only, so two files
		/// in one call with the same base name are both parsed. A result is kept only if it reports
		/// IsVersionCompatible and its TestType is at or below NetworkTestCertifier in enum order.
		/// For every other case, incompatible receives a single version string, taken from the last
		/// rejected result or from the first failed parse. It is empty when nothing was rejected.
		/// </summary>
		public int InsertTestResults(string[] filenames, out string incompatible)
		{
			string incompatibleStr = string.Empty;

			ConcurrentBag<TestResult> testResults = new ConcurrentBag<TestResult>();
			int progress = 1;

			//Skip files already in the database, import the rest
			foreach (string filename in filenames)
			{
				// The progress event is raised before the duplicate check, so skipped files still
				// advance the count, from 1 of N up to N of N.
				ImportProgress?.Invoke(this, new ProgressEventArgs(progress++, filenames.Length));
				if (Database.Query<TestResult>("SELECT * From TestResult WHERE UUID = ?", Path.GetFileNameWithoutExtension(filename)).FirstOrDefault() != null)
					continue;

				try
				{
					TestResult testResult = _container.Resolve<IRawResultParser>().ParseTestResult(filename);

					if (testResult.IsVersionCompatible && testResult.TestType <= TestType.NetworkTestCertifier)
						testResults.Add(testResult);
					else
						incompatibleStr = testResult.Version.ToString();
				}
				catch (Exception)
				{
					// If parsing throws, the parser is asked only for the file's version. A
					// failure there is swallowed and the file is silently dropped.
					if (string.IsNullOrEmpty(incompatibleStr))
					{
						try
						{
							incompatibleStr = _container.Resolve<IRawResultParser>().GetResultVersion(filename).ToString();
						}
						catch (Exception) { };
					}
				}
			}

			incompatible = incompatibleStr;

			// Inserting recursively first gives every result and child row its id.
			// ImportToProjectHierarchy then sets each HierarchyId, which only exists in memory
			// until UpdateAll writes it back. Because Load already opened a transaction, none of
			// this reaches the file until Save or SaveAs commits.
			Database.RunInTransaction(() =>
			{
				Database.InsertAllWithChildren(testResults, true);
				foreach (var testResult in testResults)
				{
					ImportToProjectHierarchy(testResult);
				}

				Database.UpdateAll(testResults, true);
			});

			_event.GetEvent<ImportedTestResultsEvent>().Publish(testResults.ToList());

			// Counts the stored results that report IsVersionCompatible. Every result was checked
			// for this before it was added.
			return testResults.Where(test => test.IsVersionCompatible).Count();
		}

		/// <summary>
		/// Works like the raw import, but with three differences. It reads all existing TestResult
		/// rows once, without children, and matches UUIDs in memory. It parses through IOTDRService
		/// and accepts results by IsOTDRVersionCompatible with no TestType filter. When parsing
		/// throws, it records the exception message instead of a version, but only if nothing has
		/// been recorded yet.
		/// </summary>
		public int InsertOTDRTestResults(string[] filenames, out string incompatible)
		{
			string incompatibleStr = string.Empty;

			List<TestResult> existingTestResults = Database.GetAllWithChildren<TestResult>(testResult => true, false);

			ConcurrentBag<TestResult> testResults = new ConcurrentBag<TestResult>();
			int progress = 1;

			foreach (string filename in filenames)
			{
				ImportProgress?.Invoke(this, new ProgressEventArgs(progress++, filenames.Length));

				//otdr file is already in the database, skip it
				if (existingTestResults.Exists(testResult => testResult.UUID == Path.GetFileNameWithoutExtension(filename)))
				{
					continue;
				}

				try
				{
					TestResult testResult = _container.Resolve<IOTDRService>().ParseTestResults(filename);
					if (testResult.IsOTDRVersionCompatible)
					{
						testResults.Add(testResult);
					}
					else
					{
						incompatibleStr = testResult.Version.ToString();
					}
				}
				catch (Exception ex)
				{
					if (string.IsNullOrEmpty(incompatibleStr))
						incompatibleStr = ex.Message;
				}
			}

			incompatible = incompatibleStr;

			Database.RunInTransaction(() =>
			{
				Database.InsertAllWithChildren(testResults, true);
				foreach (var testResult in testResults)
				{
					ImportToProjectHierarchy(testResult);
				}

				Database.UpdateAll(testResults, true);
			});

			_event.GetEvent<ImportedTestResultsEvent>().Publish(testResults.ToList());

			return testResults.Where(test => test.IsOTDRVersionCompatible).Count();
		}

		/// <summary>
		/// Assigns a result to the Project-level child of the root whose Name equals
		/// testResult.Project. If no such child exists, it inserts one and links it under the root.
		/// It loads only the root's direct children, so a project node must sit directly under the
		/// root to match. A null Project never equals a name, so it always gets a new node. The
		/// HierarchyId set here is not saved, and callers must update the result afterwards.
		/// </summary>
		public void ImportToProjectHierarchy(TestResult testResult)
		{
			Hierarchy hierarchy = Database.Get<Hierarchy>(h => h.Level == HierarchyLevel.Root);
			Database.GetChildren(hierarchy, false);
			List<Hierarchy> projectHierarchies = hierarchy.Children.Where(child => child.Name.Equals(testResult.Project) && child.Level == HierarchyLevel.Project).ToList();

			Hierarchy projectHierarchy;
			if (projectHierarchies.Count > 0)
			{
				projectHierarchy = projectHierarchies.First();
			}
			else
			{
				projectHierarchy = new Hierarchy 
				{
					Name = testResult.Project,
					Level = HierarchyLevel.Project
				};

				// The insert assigns the new node its Id before the node is linked to the root and
				// before that Id is copied into the result.
				Database.Insert(projectHierarchy);
				hierarchy.Children.Add(projectHierarchy);
				Database.UpdateWithChildren(hierarchy);
			}

			testResult.HierarchyId = projectHierarchy.Id;		
		}

		/// <summary>
		/// Returns false and changes nothing when the file is missing. Otherwise it replaces the
		/// current connection with one on this file. A file with no project record gets one now,
		/// inside the new transaction, which also marks it modified. A file whose stored version is
		/// not accepted stays open with its transaction, but DatabaseLoaded is not raised and the
		/// method returns false.
		/// </summary>
		public bool Load(string filepath)
		{
			if (File.Exists(filepath))
			{
				_originalfile = filepath;
				if (_db != null)
				{
					_db.Close();
					_db.Dispose();
				}
				// With Trace on, sqlite-net passes the text of each statement it executes to
				// Tracer.
				_db = new SQLiteConnection(_originalfile) { Trace = true};
				
				_isModified = false;
				// Tables are created before the tracer is installed, so schema work on opening
				// does not mark the file as modified.
				CreateTables();

				// The match is case-sensitive, so only statement text containing these lowercase
				// words counts as a change, wherever the word appears in the text.
				_db.Tracer = new Action<string>((output) =>
				{
					if (output.Contains("insert") || output.Contains("update") || output.Contains("delete"))
						_isModified = true;
				});

				// Every later write stays in this open transaction, so Commit in Save keeps it and
				// RollbackTo in Rollback discards it.
				this.Database.BeginTransaction();
				_savePoint = this.Database.SaveTransactionPoint();

				if (_db.Table<TestProProject>().Count() > 0)
				{
					TestProProject project = _db.Get<TestProProject>(1);
					if (IsVersionCompatible(project))
						DatabaseLoaded?.Invoke(this, EventArgs.Empty);

					return IsVersionCompatible(project);
				}
				else
				{
					CreateTestProProject(filepath);
					DatabaseLoaded?.Invoke(this, EventArgs.Empty);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only the listed versions are accepted. Any other value, including a DatabaseVersion
		/// member not listed here, makes Load return false.
		/// </summary>
		private bool IsVersionCompatible(TestProProject project)
		{
			return project.Version == DatabaseVersion.V_1_3_0_0
				|| project.Version == DatabaseVersion.V_2_0_0_0
				|| project.Version == DatabaseVersion.V_2_1_0_0
				|| project.Version == DatabaseVersion.V_2_2_0_0
				|| project.Version == DatabaseVersion.V_2_3_0_0
				|| project.Version == DatabaseVersion.V_2_4_0_0
				|| project.Version == DatabaseVersion.V_2_5_0_0
				|| project.Version == DatabaseVersion.V_2_6_0_0
				|| project.Version == DatabaseVersion.V_2_7_0_0
				|| project.Version == DatabaseVersion.V_2_8_0_0
				|| project.Version == DatabaseVersion.V_2_9_0_0
				|| project.Version == DatabaseVersion.V_3_0_0_0
				|| project.Version == DatabaseVersion.V_3_2_0_0
				|| project.Version == DatabaseVersion.V_3_3_0_0
				|| project.Version == DatabaseVersion.V_3_4_0_0
				|| project.Version == DatabaseVersion.V_3_5_0_0
				|| project.Version == DatabaseVersion.V_3_6_0_0
                || project.Version == DatabaseVersion.V_3_7_0_0
                || project.Version == DatabaseVersion.V_3_8_0_0
                || project.Version == DatabaseVersion.V_3_9_0_0
                || project.Version == DatabaseVersion.V_4_0_0_0
                || project.Version == DatabaseVersion.V_4_1_0_0
				;
		}

		/// <summary>
		/// Copies the test results named in transData from another project file into this one and
		/// attaches them to the given hierarchy node. UUIDs not found in the source are skipped.
		/// Each found result is loaded with its whole child graph. The back references and parent
		/// ids of its copper-type child results are cleared, and so is its hierarchy link, so no
		/// source-file id carries over and the recursive insert creates fresh rows. The returned
		/// list holds the inserted objects.
		/// </summary>
		public List<TestResult> InsertTestResults(TransferTestResult transData, Hierarchy hierarchy)
		{
			SQLiteConnection sourceDb = new SQLiteConnection(transData.DBSource);
			List<TestResult> testResults = new List<TestResult>();
			
			foreach (transTestResultInfo transTestResult in transData.TestResults)
			{
				string uuid = transTestResult.UUID;
				TestResult testResult = sourceDb.Query<TestResult>("SELECT * FROM TestResult WHERE UUID = ?", uuid).FirstOrDefault();


				if (testResult != null)
				{
					FetchFullTestResult(sourceDb, testResult);

					if (testResult.CuTestResult != null)
					{
						testResult.CuTestResult.TestResult = null;
						testResult.CuTestResult.TestResultId = 0;
					}
					if (testResult.AQTestResult != null)
					{
						testResult.AQTestResult.TestResult = null;
						testResult.AQTestResult.TestResultId = 0;
					}
					if (testResult.MVTestResult != null)
					{
						testResult.MVTestResult.TestResult = null;
						testResult.MVTestResult.TestResultId = 0;
					}
					// With the setting on, the copied results take the target node's name as their
					// project name.
					if (_appSetting.EditProjectName)
						testResult.Project = hierarchy.Name;
					testResult.Hierarchy = null;
					testResult.HierarchyId = 0;
					testResults.Add(testResult);
				}
			}
			// The source connection is closed before anything is written to the target.
			sourceDb.Close();
			hierarchy.TestResults.AddRange(testResults);

			Database.RunInTransaction(() =>
			{
				Database.InsertAllWithChildren(testResults, true);
				// Once the results are inserted and have ids, this saves the node's relation to
				// its grown TestResults list. The list must not be null.
				Database.UpdateWithChildren(hierarchy);
			});
			return testResults;
		}

		/// <summary>
		/// Uses the currently open connection.
		/// </summary>
		public void FetchFullTestResult(TestResult testResult) => FetchFullTestResult(Database, testResult);

		/// <summary>
		/// Loads relationships one level at a time, with recursion off, so only the named
		/// properties are read. A parent property must be loaded before its own children, for
		/// example CuTestResult, then its WiremapResult, then WireResults. Device and probe info
		/// load for every test type, while a TestType not handled in the switch gets nothing more.
		/// </summary>
		private void FetchFullTestResult(SQLiteConnection database, TestResult testResult)
		{
			//Local & Remote DeviceInfo
			database.GetChild<TestResult>(testResult, nameof(TestResult.LocalDeviceInfo), false);
			database.GetChild(testResult, nameof(TestResult.RemoteDeviceInfo), false);

			//Local & Remote ProbeInfo
			database.GetChild(testResult, nameof(TestResult.LocalProbeInfo), false);
			database.GetChild(testResult, nameof(TestResult.RemoteProbeInfo), false);

			switch (testResult.TestType)
			{
				case TestType.CopperCertifier:
					{
						database.GetChild(testResult, nameof(TestResult.CuTestResult), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.CopperLimit), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.CopperCable), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.CopperConnector), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.LengthResult), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.RFResults), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.WiremapResult), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.DCResistanceResult), false);
						database.GetChild(testResult.CuTestResult, nameof(CuTestResult.DelayResult), false);
						database.GetChild(testResult.CuTestResult.WiremapResult, nameof(WiremapResult.WireResults), false);
					}
					break;

				case TestType.NBaseT:
					{
						database.GetChild(testResult, nameof(TestResult.AQTestResult), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.CopperCable), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.CopperConnector), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.ValidatorLimit), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.WiremapResult), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.SNRResults), false);
						database.GetChild(testResult.AQTestResult, nameof(AQTestResult.PoEResult), false);
						database.GetChild(testResult.AQTestResult.WiremapResult, nameof(WiremapResult.WireResults), false);

					}
					break;

				case TestType.BaseT:
					{
						database.GetChild(testResult, nameof(TestResult.MVTestResult), false);
						database.GetChild(testResult.MVTestResult, nameof(MVTestResult.CopperCable), false);
						database.GetChild(testResult.MVTestResult, nameof(MVTestResult.CopperConnector), false);
						database.GetChild(testResult.MVTestResult, nameof(MVTestResult.ValidatorLimit), false);
						database.GetChild(testResult.MVTestResult, nameof(MVTestResult.WiremapResult), false);
						database.GetChild(testResult.MVTestResult, nameof(MVTestResult.SNRResults), false);
						database.GetChild(testResult.MVTestResult.WiremapResult, nameof(WiremapResult.WireResults), false);

					}
					break;

				case TestType.FiberCertifier:
					{
						database.GetChild(testResult, nameof(TestResult.FxTestResult), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.FiberCable), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.FiberConnector), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.FiberLimit), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.LossResults), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.NetworkLimits), false);
						database.GetChild(testResult.FxTestResult, nameof(FxTestResult.FiberReference), false);

						// FiberReference can be absent, so its results are only loaded when it
						// exists.
						if (testResult.FxTestResult.FiberReference != null)
							database.GetChild(testResult.FxTestResult.FiberReference, nameof(FiberReference.ReferenceResults), false);
					}
					break;

				case TestType.NetworkTestCertifier:
					{
						database.GetChild(testResult, nameof(TestResult.NwTestResult), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.DevInfo), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.PingInfos), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.NetDiscInfo), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.VLanInfo), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.Wifi), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.IspeedData), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.SwitchData), false);
						database.GetChild(testResult.NwTestResult, nameof(NwTestResult.Limit), false);
						database.GetChild(testResult.NwTestResult.NetDiscInfo, nameof(NetDiscInfo.Servers), false);
						database.GetChild(testResult.NwTestResult.NetDiscInfo, nameof(NetDiscInfo.Devices), false);
						database.GetChild(testResult.NwTestResult.NetDiscInfo, nameof(NetDiscInfo.SwitchRouters), false);
						database.GetChild(testResult.NwTestResult.NetDiscInfo, nameof(NetDiscInfo.Testpros), false);
						database.GetChild(testResult.NwTestResult.VLanInfo, nameof(VLanInfo.VLanIds), false);
						database.GetChild(testResult.NwTestResult.SwitchData, nameof(SwitchData.SwitchDataParams), false);
						database.GetChild(testResult.NwTestResult.IspeedData, nameof(IspeedData.InternetSpeedDataParams), false);
						database.GetChild(testResult.NwTestResult.Wifi, nameof(Wifi.Aps), false);
						database.GetChild(testResult.NwTestResult.Wifi, nameof(Wifi.ApChannels), false);
						database.GetChild(testResult.NwTestResult.Wifi, nameof(Wifi.ApDBMs), false);
					}
					break;

				// Loads the event data and trace data of both wavelengths.
				case TestType.OTDR:
					database.GetChild(testResult, nameof(TestResult.OTDRTestResult), false);
					database.GetChild(testResult.OTDRTestResult, nameof(OTDRTestResult.Wavelength1EventDatas), false);
					database.GetChild(testResult.OTDRTestResult, nameof(OTDRTestResult.Wavelength1TraceData), false);
					database.GetChild(testResult.OTDRTestResult, nameof(OTDRTestResult.Wavelength2EventDatas), false);
					database.GetChild(testResult.OTDRTestResult, nameof(OTDRTestResult.Wavelength2TraceData), false);
					break;
            }
		}

		/// <summary>
		/// Deletes an existing default file first, because CreateNew refuses existing paths. This
		/// way a fresh, empty default project is always created and loaded.
		/// </summary>
		public void LoadDefault()
		{
			if (File.Exists(DEFAULT_DATABASE))
				File.Delete(DEFAULT_DATABASE);
			CreateNew(DEFAULT_DATABASE);
		}

		/// <summary>
		/// Closes without committing, so writes made since the last Save are discarded by SQLite.
		/// Database is null afterwards, so this must only be called while a file is open.
		/// </summary>
		public void CloseDatabase()
		{
			_db.Close();
			_db = null;
			_isModified = false;
			DatabaseClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Commits the transaction Load began. Unless the caller is closing, reloading the same
		/// file starts a new transaction and save point and clears IsModified.
		/// </summary>
		public void Save(bool isClosing)
		{
			this.Database.Commit();
			if(!isClosing)
				Load(_originalfile);
		}

		/// <summary>
		/// Undoes the writes made since Load but keeps the transaction open. IsModified is not
		/// cleared, so it stays true.
		/// </summary>
		public void Rollback()
		{
			this.Database.RollbackTo(_savePoint);
		}

		/// <summary>
		/// Writes the session's changes to a new file and leaves the original as it was last saved.
		/// First it copies the original file to a temp file, then commits the changes into the
		/// original and closes it. It copies the committed file to filepath and restores the
		/// original from the temp copy. Finally it opens filepath, so later edits go to the new
		/// file.
		/// </summary>
		public void SaveAs(string filepath)
		{
			string tempfile = Path.GetTempFileName();
			File.Copy(_originalfile, tempfile, true);
			this.Database.Commit();
			_db.Close();
			File.Copy(_originalfile, filepath, true);
			File.Copy(tempfile, _originalfile, true);
			Load(filepath);
		}
	}
}
