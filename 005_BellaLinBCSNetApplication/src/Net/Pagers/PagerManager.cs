/*
 * Holds one shared PagerManager with the active pagers, the sections they can be assigned to, the
 * outstanding TD calls and the USB pager's client set. LaunchCall records a new call and forwards
 * it to each pager assigned to that section. RetractCall removes the call from those pagers and
 * from the outstanding list. AddPager replays every outstanding call to a pager that connects or
 * reconnects, so late pagers still receive the open calls. The USB pager is added only after a
 * configured delay, and only if it is still the active one by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.Pagers
{
  public class PagerManager
  {
    private static PagerManager? _instance;
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
    
    private BridgemateUSBPager? _usbPager;
    private IApplicationSettings _settings;
    private readonly HashSet<Pager> _pagers;
    private HashSet<string> _assignableSections;
    private readonly TDCallsListModel _currentTDCalls;

    /// <summary>
    /// The instance is created once. Every call still replaces the settings and the assignable
    /// sections, and a null section list makes the HashSet constructor throw.
    /// </summary>
    public static PagerManager Instance(IApplicationSettings settings, IEnumerable<string> assignableSections)
    {
      if (settings == null) throw new ArgumentNullException(nameof(settings));

      if (_instance == null) _instance = new PagerManager();
      _instance._settings = settings;
      _instance._assignableSections = new HashSet<string>(assignableSections);
      return _instance;
    }

    private PagerManager()
    {
      _pagers = new();
      _currentTDCalls = new();
      // A placeholder until Instance supplies real settings.
      _settings = new EmptyApplicationSettings();
      _usbPager = null;
      _settings = new EmptyApplicationSettings();
      _assignableSections = new ();
      UsbClients = new();
    }

    public IApplicationSettings Settings => _settings;
    public IEnumerable<Pager> Pagers => _pagers;
    public IEnumerable<string> AssignableSections => _assignableSections;
    public IEnumerable<TDCallModel> CurrentTDCalls => _currentTDCalls;
    public BridgemateUSBPager? UsbPager => _usbPager;
    /// <summary>
    /// This set is shared by reference with the active USB pager's ClientPagers once
    /// ActivateUsbPager links them.
    /// </summary>
    public HashSet<Pager> UsbClients { get; set; }

    public List<string> GetUsedPagerIds() => UsbClients
      .Select(client => client.Id)
      .ToList();

    public async Task ActivateUsbPager(Pager pager)
    {
      DebugLogger.Debug($"Enter {nameof(ActivateUsbPager)}");
      if (pager is not BridgemateUSBPager usbPager)
      {
        DebugLogger.Warn($"Pager with id '{pager.Id}' was added, but is no {nameof(BridgemateUSBPager)}.");
        return;
      }

      _usbPager = usbPager;
      // An empty set is not linked, so the USB pager keeps its own default client.
      if (UsbClients.Any()) _usbPager.ClientPagers = UsbClients;
      await Task.Delay(_settings.UsbPagerLaunchAfterConnect);
      // If another pager was activated, or DeactivateUsbPager ran during the delay, this pager is
      // no longer current and is not added.
      if (_usbPager != usbPager) return;
      AddPager(usbPager);
    }

    public void DeactivateUsbPager()
    {
      DebugLogger.Debug($"Enter {System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
      if (_usbPager == null) return;
      // Pager equality goes by Id, so this removes the stored pager with the same Id.
      _pagers.Remove(_usbPager);
      _usbPager = null;
    }
    ///Returns a list with the ids of paged pagers (empty list if none received a launch (e.g. no pagers or not assigned/connected/active))
    public List<string> LaunchCall(string sectionLetters, int tableNumber, int roundNumber)
    {
      // The returned list holds only pagers whose own LaunchCall returned true. A pager that
      // already holds this launch, or a USB pager with no assigned client, is left out.
      DebugLogger.Debug($"Enter {System.Reflection.MethodBase.GetCurrentMethod()?.Name}: table {sectionLetters}{tableNumber} in round {roundNumber}");
      var newCall = new TDCallModel(sectionLetters, tableNumber, roundNumber);
      // A false result from Add is treated as a duplicate call. A call that is accepted stays
      // outstanding even if no pager is paged, so pagers added later still receive it.
      if (!_currentTDCalls.Add(newCall))
      {
        DebugLogger.Warn($"A call for table {sectionLetters}{tableNumber} was already launched (and not handled). No new call will be generated.");
        return new List<string>();
      }
      var relevantPagers = _pagers
        .Where(p => p.IsAssignedFor(sectionLetters))
        .ToList();
      DebugLogger.Debug($"{relevantPagers.Count} pagers found that should receive this call: {string.Join(",", relevantPagers.Select(p => p.Id))}.");
      var pagedPagers = new List<string>();
      foreach (var pager in relevantPagers)
      {
        if (pager.LaunchCall(sectionLetters, tableNumber, roundNumber))
        {
          pagedPagers.Add(pager.Id);
        }
      }
      return pagedPagers;
    }

    //Retract calls are not added to the list of current calls (they do a call directly without saving it)
    //   -1 removes all matching call (table) entries
    public List<string> RetractCall(string sectionLetters, int tableNumber, int roundNumber)
    {
      var retractModel = new TDCallModel(sectionLetters, tableNumber, roundNumber);
      // This filter is the same test as Pager.IsAssignedFor.
      var relevantPagers = _pagers
        .Where(p => p.IsAssignedToAllSections || p.AssignedSections.Contains(sectionLetters))
        .ToList();
      var pagedPagers = new List<string>();
      foreach (var pager in relevantPagers)
      {
        // A round of -1 makes each pager drop its launches for this table in every round.
        if (pager.RetractCall(sectionLetters, tableNumber, roundNumber))
        {
          pagedPagers.Add(pager.Id);
        }
      }
      //retract the outstanding call for this round
      if (roundNumber != -1)
      {
        // Asks the list to remove a model built from the same section, table and round.
        _currentTDCalls.Remove(retractModel);
      }
      //retract all calls for this table
      else
      {
        // The matches are copied with ToList first, so the list is not changed while it is being
        // enumerated.
        foreach (var tdCallModel in _currentTDCalls
                     .Where(c => c.SectionLetterId == sectionLetters && c.TableNumberId == tableNumber)
                     .ToList())
        {
          _currentTDCalls.Remove(tdCallModel);
        }
      }
      return pagedPagers;
    }

    public void AddAssignableSections(IEnumerable<string> assignableSections) => _assignableSections.AddRange(assignableSections);
    public bool HasPager(string id) => _pagers.Any(p => p.Id == id);
    public Pager? GetPager(string id) => _pagers.FirstOrDefault(p => p.Id == id);
    /// <summary>
    /// If a pager with the same Id is already stored, that stored instance is marked connected and
    /// receives the calls, and false is returned. The passed instance is not kept.
    /// </summary>
    public bool AddPager(Pager pager)
    {
      var localPagerCopy = GetPager(pager.Id);
      if (localPagerCopy != null)
      {
        localPagerCopy.IsConnected = true;
        AddCurrentCalls(localPagerCopy);
        return false;
      }
      bool success = _pagers.Add(pager);
      if (success)
      {
        pager.IsConnected = true;
        // A newly added pager receives every outstanding call at once.
        AddCurrentCalls(pager);
      }
      return success;
    }
    public bool RemovePager(Pager pager) => _pagers.Remove(pager);
    /// <summary>
    /// Since the set may be the USB pager's ClientPagers, removing a client here also stops that
    /// pager from sending to it.
    /// </summary>
    public bool RemoveUsbClient(string id)
    {
      return UsbClients.RemoveWhere(client => client.Id == id) > 0;
    }
    private void AddCurrentCalls(Pager pager)
    {
      // Each pager's LaunchCall skips any launch it already holds, so replaying calls does not
      // record them twice.
      foreach (var call in _currentTDCalls)
      {
        pager.LaunchCall(call.SectionLetterId, call.TableNumberId, call.RoundId);
      }
    }
  }
}
