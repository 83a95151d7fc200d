/*
 * Opens Access databases through the DAO COM engine to read, write and add database-level
 * properties, and compacts one database into a new file. Each property method opens the database
 * through TryOpenDaoDatabase, which takes the first workspace of a new engine and tries the open
 * up to three times. The method then walks or extends the Properties collection and closes the
 * database in a finally block whatever happened. Failures inside these methods are logged and
 * turned into return values (empty string, false or nothing) rather than passed to the caller.
 * Instances can only be built in a 64-bit process.
 */
using System.Runtime.ExceptionServices;
using Microsoft.Office.Interop.Access.Dao;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DAOCommunicator;

    public class DAOCommunicator
    {
        private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        /// <summary>
        /// Built from the debug and error loggers. Most failure paths below log through it; the
        /// close failure in AddPropertyToDatabase uses ErrorLogger alone.
        /// </summary>
        private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(
            DebugLogger, ErrorLogger);

        public DAOCommunicator()
        {
            // The check runs at construction, so no method can be reached from a 32-bit process;
            // an in-process COM engine has to match the bitness of the process that loads it.
            if (!Environment.Is64BitProcess)
            {
                throw new NotSupportedException("DAOCommunicator can only be used by a 64 bit process.");
            }
        }

        public Database CreateDatabase(string databaseName)
        {
            // Create object of dbEngine type
            _ = new DBEngine();

            throw new NotImplementedException("Never tested.");
        }

        /// <summary>
        /// Attempts to repair the database
        /// </summary>
        /// <param name="sourcePath">The path of the database that should be repaired</param>
        /// <param name="destinationPath">The destination path of the repaired database</param>
        /// <returns>Bool that indicates if the repair operation was succesful or not</returns>
        public bool RepairDatabase(string sourcePath, string destinationPath)
        {
            try
            {
                // Create DAO DBEngine
                _DBEngine repairEngine = (_DBEngine)new DBEngine();

                // Only the source and destination are passed; locale and options are omitted, so
                // DAO defaults apply. Any exception is logged and reported as false.
                repairEngine.CompactDatabase(sourcePath, destinationPath);
                return true;
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return false;
            }
        }

        /// <summary>
        /// Reads database property for specified database
        /// </summary>
        public object ReadDatabaseProperty(string databaseName, string propertyName, ref int errorNumber)
        {
            DebugLogger.Trace("Enter CheckIntegrity");

            Database? daoDB = null;
            // Starts as an empty string, so an unopenable database and a property name that never
            // matches both return "" rather than null.
            object oReturnValue = string.Empty;

            try
            {
                daoDB = TryOpenDaoDatabase(databaseName);
                if (daoDB == null)
                {
                    return oReturnValue;
                }

                int count = daoDB.Properties.Count;
                // The indexer takes an object, so i is boxed and used as a position. Names are
                // compared with ==, so the match is case-sensitive: "Version" does not match
                // "version". The loop does not stop at a match, so the last matching entry wins.
                for (int i = 0; i < count; i++)
                {
                    if (daoDB.Properties[i].Name == propertyName)
                    {
                        oReturnValue = daoDB.Properties[i].Value;
                    }
                }
            }
            catch (AccessViolationException exc)
            {
                CompositeErrorLogger.Error(exc);
                // The early return still runs the finally block, which closes the database first.
                return "";
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                CompositeErrorLogger.Warn("Adjust table read " + propertyName + ". Error description: " + ex.Message);
                oReturnValue = "";
            }
            finally
            {
                // Close database
                try
                {
                    // Close errors are swallowed so they cannot replace the value already chosen
                    // by the try or catch blocks.
                    daoDB?.Close();
                }
                catch
                {
                }
            }

            return oReturnValue;
        }

        public bool WriteDatabaseProperty(string databaseName, string propertyName, object value)
        {
            DebugLogger.Trace("Enter UpdateIntegrity");

            Database? daoDB = null;

            try
            {
                // Open database
                daoDB = TryOpenDaoDatabase(databaseName);
                // A database that could not be opened is reported as false before any property is
                // touched.
                if (daoDB == null)
                {
                    return false;
                }
                DebugLogger.Debug("Database opened");

                int count = daoDB.Properties.Count;
                // Only an existing property is changed. If no property has that name, nothing is
                // written and the method still returns true; AddPropertyToDatabase is the way to
                // create one.
                for (int i = 0; i < count; i++)
                {
                    if (daoDB.Properties[i].Name == propertyName)
                    {
                        daoDB.Properties[i].Value = value;
                    }
                }
                return true;
            }
            catch (AccessViolationException exc)
            {
                CompositeErrorLogger.Error(exc);
                return false;
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error("Integrity check failed.");
                CompositeErrorLogger.Error(ex);
                return false;
            }
            finally
            {
                // Close and release object
                try
                {
                    daoDB?.Close();
                }
                catch (Exception exception)
                {
                    // Close errors are logged but not rethrown, so the result returned from the
                    // try or catch block stands.
                    CompositeErrorLogger.Error(exception);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public void AddPropertyToDatabase(string databaseName, string propertyName, DataTypeEnum propertyType,
            object propertyValue)
        {
            Database? daoDB = null;

            DebugLogger.Debug("Enter InitializeIntegrity");

            try
            {
                // Open database
                daoDB = TryOpenDaoDatabase(databaseName);
                if (daoDB == null)
                {
                    // Returns silently when the open failed; the caller gets no sign of it.
                    return;
                }

                // CreateProperty builds a property that belongs to no collection; it becomes part
                // of the database only when Append adds it. Any failure in either step is logged
                // and not rethrown, so the caller cannot tell whether the property was added.
                Property workProperty = daoDB.CreateProperty(propertyName, propertyType, propertyValue);
                daoDB.Properties.Append(workProperty);
            }
            catch (AccessViolationException ex)
            {
                CompositeErrorLogger.Error(ex);
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
            }
            finally
            {
                // Close and release object
                try
                {
                    daoDB?.Close();
                }
                catch (Exception exception)
                {
                    ErrorLogger.Error(exception);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private Database? TryOpenDaoDatabase(string databaseName)
        {
            DebugLogger.Debug("Enter TryOpenDaoDatabase");

            try
            {
                _ = Environment.Is64BitProcess; // e.g.: "x64 native module cannot be loaded by a x86 (or AnyCPU) process"

                // One engine and its first workspace (index 0, the default workspace) are shared
                // by all attempts; only the OpenDatabase call is repeated.
                const int maxAttempts = 3;
                DBEngine daoDbEngine = new DBEngine();
                Workspace daoWorkspace = daoDbEngine.Workspaces[0];

                // Attempts run for i = 1, 2, 3. A success returns at once. Each failure logs a
                // warning and sleeps 100 ms, so a database that stays unavailable costs about 300
                // ms before null comes back.
                for (var i = 1; i <= maxAttempts; i++)
                {
                    try
                    {
                        if (i > 1)
                        {
                            DebugLogger.Debug($"Open datbase succeeded at attempt {i}.");
                        }

                        // Only the name is passed, so the open mode follows DAO's defaults for the
                        // omitted arguments.
                        return daoWorkspace.OpenDatabase(databaseName);
                    }
                    catch (Exception ex)
                    {
                        CompositeErrorLogger.Warn(
                            $"Open database failed at attempt {i}: {ex.CreateFullErrorMessage()}");
                        Thread.Sleep(100);
                    }
                }

                // Reached only when all three attempts threw. Callers treat null as "could not
                // open" and skip their property work.
                return null;
            }
            catch (AccessViolationException ex)
            {
                // Reached when creating the engine or reading its first workspace fails; errors
                // inside the loop are handled there and never get here.
                CompositeErrorLogger.Error(ex);
                return null!;
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return null;
            }
        }
    }
