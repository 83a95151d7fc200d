/*
 * Runs a small HTTP server that serves a self-contained round-timer web page, plus JSON and font
 * endpoints whose content comes from values held in PipeDataStore. A caller constructs it with a
 * port and then calls StartAsync. On each /api/state request, BuildSnapshot parses the
 * semicolon-separated timer and settings payloads and the JSON theme into one anonymous object,
 * and recomputes elapsedMs against MonotonicClock every time. The embedded script polls that
 * endpoint every 2 s, counts down locally against Date.now, and rolls rounds from the settings
 * between polls. It fetches /api/assets only when assetsVersion changes. PageVersion is baked into
 * the page and also returned in every snapshot, so a mismatch makes an open page reload.
 */
using BellaLin.InterProcessCommunicationLibrary;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace NamedPipesManager
{
    /// <summary>
    /// Holds only the port; every response is built from static PipeDataStore reads at request
    /// time, so two instances on different ports would serve the same state.
    /// </summary>
    public sealed class TimerWebServer
    {
        /// <summary>
        /// Web defaults give camelCase property names, which match the keys the page script reads,
        /// such as d.storedTicks, d.pageVersion and d.assetsVersion.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        // Serving-side stamp (independent of the payload layout): lets any page that cached an older
        // page detect within one poll that the host was updated and reload.
        private const int PageVersion = 9;

        /// <summary>
        /// Set once in the constructor and used only to build the listen URL.
        /// </summary>
        private readonly int _port;

        public TimerWebServer(int port)
        {
            _port = port;
        }

        /// <summary>
        /// Configures the routes and awaits app.StartAsync, which returns once the server is
        /// listening rather than when it shuts down; the WebApplication is not kept in a field.
        /// </summary>
        public async Task StartAsync()
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            // Removes every logging provider, so the host and request logs the builder would
            // otherwise add are not written.
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://0.0.0.0:{_port}");

            WebApplication app = builder.Build();

            // Serve the embedded page with its page-version stamp already substituted.
            app.MapGet("/", (HttpContext context) =>
            {
                // no-cache forces the browser to revalidate on each load; the script's
                // location.reload() after a pageVersion mismatch relies on this to pick up the new
                // page.
                context.Response.Headers.CacheControl = "no-cache";
                // The page keeps the countdown smooth against the polled value. An error within
                // 1.25 s is left alone, up to 4 s is nudged by at most 0.4 s per poll, and
                // anything larger, or a mode or round change, is snapped. For example, if local
                // shows 100 s and the target is 102 s, the error is 2 s, so the anchor moves by
                // +0.4 s this poll.
                return Results.Content(ResolvedPageHtml, "text/html; charset=utf-8");
            });
            // A fresh snapshot is built per request, so elapsedMs keeps growing between polls even
            // when the stored payload is unchanged; the script uses that to resync after sleep or
            // a frozen tab.
            app.MapGet("/api/state", () => Results.Json(BuildSnapshot(), JsonOptions));
            app.MapGet("/led.ttf", () =>
            {
                // Looked up beside the application binaries on every request; when the file is
                // absent the 404 makes the page's @font-face fall back to Segoe UI or system-ui.
                string fontPath = Path.Combine(AppContext.BaseDirectory, "DS-DIGIT.TTF");
                return File.Exists(fontPath) ? Results.File(fontPath, "font/ttf") : Results.NotFound();
            });
            // Recoloured stage logos and threshold sounds, as the JSON payload the display last pushed.
            app.MapGet("/api/assets", () =>
            {
                // The page calls this endpoint only when the assetsVersion in a snapshot differs
                // from the last one it loaded.
                string storedAssets = PipeDataStore.LastAssetsPayload;
                // An empty payload is answered with "{}", which leaves the page with no logos and
                // no sounds, so both the logo and the sound hint stay hidden.
                return Results.Content(string.IsNullOrEmpty(storedAssets) ? "{}" : storedAssets, "application/json; charset=utf-8");
            });

            // Routes must be mapped before this call; the endpoints serve from here on.
            await app.StartAsync();
        }

        /// <summary>
        /// Each of the three sections falls back on its own. Timer fields stay zero with a null
        /// command, and settings and theme stay null, when their stored payload is empty or does
        /// not parse.
        /// </summary>
        private static object BuildSnapshot()
        {
            // Timer state
            string? command = null;
            // These defaults are what the page receives when no valid timer payload exists; a null
            // command makes the script skip the timer fields and only render.
            int seconds = 0, round = 0, storedTicks = 0;
            bool isPaused = false;
            long timestamp = 0;
            double elapsedMs = 0;

            string stored = PipeDataStore.LastPayload;
            if (!string.IsNullOrEmpty(stored))
            {
                // Expected layout is command;seconds;round;isPaused;storedTicks;timestamp, and any
                // extra fields are ignored; for example
                // "SetExternalPlayTime;300;2;False;17;123456" parses fully.
                string[] parts = stored.Split(';');
                // The && chain stops at the first failed parse. Fields parsed before it keep their
                // values and later ones read zero or false, but command stays null, so the page
                // disregards them.
                if (parts.Length >= 6 &&
                    int.TryParse(parts[1], out seconds) &&
                    int.TryParse(parts[2], out round) &&
                    bool.TryParse(parts[3], out isPaused) &&
                    int.TryParse(parts[4], out storedTicks) &&
                    long.TryParse(parts[5], out timestamp))
                {
                    // Assigned only after all five numeric and boolean fields have parsed.
                    command = parts[0];
                    // Treats 10,000 ticks as one millisecond: a tick difference of 25,000,000
                    // gives 2500 ms. The page subtracts elapsedMs/1000 from seconds, so 300
                    // seconds becomes 297.5 remaining.
                    elapsedMs = (MonotonicClock.Ticks - timestamp) / 10000.0;
                }
            }

            // The settings payload is read from its own registry entry.
            object? settings = null;
            // Layout is an unused field 0, then rounds, hours, minutes, warning and change, then
            // the title. At least 8 parts are required, and the last part is discarded.
            string storedSettings = PipeDataStore.LastSettingsPayload;
            if (!string.IsNullOrEmpty(storedSettings))
            {
                string[] parts = storedSettings.Split(';');
                // The script multiplies hours and minutes into the play length, and treats warning
                // and change as minutes. For example, change 10 adds 600 s when a play period runs
                // out; after the last round's change period the page shows the end state.
                if (parts.Length >= 8 &&
                    int.TryParse(parts[1], out int rounds) &&
                    int.TryParse(parts[2], out int hours) &&
                    int.TryParse(parts[3], out int minutes) &&
                    int.TryParse(parts[4], out int warning) &&
                    int.TryParse(parts[5], out int change))
                {
                    // The range 6..^1 rejoins the title pieces with ';' so a title containing
                    // semicolons survives the Split, and it drops the final field.
                    // "x;3;0;45;5;10;Club;Night;z" gives "Club;Night", and with exactly 8 parts
                    // the title is parts[6] alone.
                    string title = string.Join(';', parts[6..^1]);
                    // Member names come from the locals, so they serialize as the rounds, hours,
                    // minutes, warning, change and title keys the script's settings object reads.
                    settings = new { rounds, hours, minutes, warning, change, title };
                }
            }

            // The colour + text theme travels the same way, as a JSON registry entry of its own.
            JsonElement? theme = null;
            string storedTheme = PipeDataStore.LastThemePayload;
            if (!string.IsNullOrEmpty(storedTheme))
            {
                // Kept as a JsonElement, so any keys the theme holds pass straight to the page,
                // which looks each one up by name and falls back to its own default per key;
                // malformed JSON leaves theme null.
                try { theme = JsonSerializer.Deserialize<JsonElement>(storedTheme); }
                catch (JsonException) { /* malformed: keep the page's own defaults */ }
            }

            // The script applies the timer fields only when storedTicks differs from the last
            // value it saw, or when the recomputed remaining time has drifted more than 2 s. It
            // reloads itself when pageVersion differs from its own stamp.
            return new
            {
                command,
                seconds,
                round,
                isPaused,
                storedTicks,
                timestamp,
                elapsedMs,
                settings,
                theme,
                assetsVersion = PipeDataStore.AssetsVersion,
                pageVersion = PageVersion
            };
        }

        // Static design source; __PAGE_VERSION__ is substituted with the real stamp in ResolvedPageHtml.
        private const string PageHtml = """
<!DOCTYPE html>
<html lang="en">
<head>
<meta charset="utf-8" />
<meta name="viewport" content="width=device-width, initial-scale=1" />
<title>Round timer</title>
<style>
  @font-face { font-family: 'LED'; src: url('/led.ttf') format('truetype'); }
  html, body { height: 100%; margin: 0; }
  body {
    display: flex; flex-direction: column; overflow: hidden;
    background: #006400; color: #ffffff;
    font-family: 'Segoe UI', system-ui, sans-serif;
    transition: background-color 0.5s;
    user-select: none;
  }
  #bar { display: flex; align-items: center; padding: 2vmin 3vmin 0 3vmin; }
  #logo { height: 6vmin; max-width: 30vw; object-fit: contain; }
  #logo[hidden] { display: none; }
  #title { flex: 1; text-align: center; font-size: 5vmin; font-weight: 600; }
  #round { font-size: 4vmin; opacity: 0.9; text-align: right; }
  #digits {
    flex: 1; display: flex; align-items: center; justify-content: center;
    font-family: 'LED', 'Segoe UI', system-ui, sans-serif;
    font-size: min(48vw, 76.8vh);
    letter-spacing: 0.04em; line-height: 1;
    /* Horizontal-only squeeze: font-size sets the height (which is where we want it), so the
       10% narrowing rides on a scaleX instead — shrinking the font would take the height with it. */
    transform: scaleX(0.9);
  }
  /* Fixed-width slot per character, like the display's segmented digits: DS-Digital's '1' is much
     narrower than the other digits, so centring the raw string made the whole time shift sideways
     every time a 1 appeared or vanished. 1ch = the advance width of '0', the widest digit. */
  #digits span { display: inline-block; width: 1ch; text-align: center; }
  #digits span.sep { width: 0.5ch; }
  #message { text-align: center; font-size: 7vmin; padding: 0 3vmin 4vmin 3vmin; min-height: 9vmin; }
  #soundHint {
    position: fixed; right: 2vmin; bottom: 2vmin;
    font-size: 2.5vmin; opacity: 0.75;
    background: rgba(0,0,0,0.35); border-radius: 1vmin; padding: 1vmin 1.5vmin;
  }
  #soundHint[hidden] { display: none; }
</style>
</head>
<body>
  <div id="bar"><img id="logo" hidden alt="" /><div id="title"></div><div id="round"></div></div>
  <div id="digits">--:--</div>
  <div id="message"></div>
  <div id="soundHint" hidden>&#128264; Tap anywhere to enable sound</div>
<script>
(function () {
  'use strict';
  var PAGE_VERSION = __PAGE_VERSION__; // token replaced at serve time; see PageVersion in C#
  var POLL_MS = 2000;
  var SYNC_NOISE_S = 1.25; // payload quantization: whole-second values + transport scatter
  var SYNC_SLEW_S = 0.4;   // max correction per poll — invisible under the 1s-rounded display
  var SYNC_SNAP_S = 4;     // beyond this (or any state difference) adopt the payload outright
  var DEFAULTS = {
    playBg: '#006400', playFg: '#FFFFFF',
    warnBg: '#EB9605', warnFg: '#FFFFFF',
    changeBg: '#8B0000', changeFg: '#FFFFFF',
    changeTextForRound: 'You can change for round {0}',
    changeText: 'Please change for the next round',
    endText: 'The event has ended',
    roundLabel: 'Round',
    // The page's own texts also come from BCS (this host has no resources of its own); these defaults
    // only cover the moments before the first theme payload arrives.
    pageTitle: 'Round timer',
    waitingText: 'Waiting for the timer…',
    soundHint: 'Tap anywhere to enable sound'
  };

  var settings = null;   // { rounds, hours, minutes, warning, change, title }
  var theme = null;      // colours + texts + muted, pushed by BCS; null until the first theme payload
  var mode = 'waiting';  // waiting | idle | play | change | ended
  var paused = false;
  var round = 1;
  var lastStoredTicks = 0;

  // The countdown is anchored to WALL-CLOCK time (Date.now advances through device sleep, unlike interval
  // ticks): displayed remaining = anchorRemaining - elapsed since anchorAt. After a sleep, the very next
  // tick simply sees a large elapsed and the progression below rolls as many periods as really passed.
  var anchorRemaining = 0;   // seconds remaining at the moment of anchorAt
  var anchorAt = Date.now();

  // Binary assets (recoloured stage logos + threshold sounds), fetched only when their version bumps.
  var assetsLogos = null;
  var assetsVersion = -1;
  var soundObjects = {};     // start | warning | change -> Audio
  var audioEnabled = false;  // browsers block audio until the page received a user gesture
  var lastStageKey = null;   // stage transitions drive sounds; null = never rendered (silent first paint)
  var currentLogoUrl = null;

  function playSeconds() { return settings ? settings.hours * 3600 + settings.minutes * 60 : 0; }
  function th(key) { return (theme && theme[key]) ? theme[key] : DEFAULTS[key]; }
  function isMuted() { return !!(theme && theme.muted); }
  function dataUrl(asset) { return asset ? 'data:' + asset.mime + ';base64,' + asset.data : null; }

  function loadAssets(version) {
    if (version === assetsVersion) return;
    assetsVersion = version;
    fetch('/api/assets', { cache: 'no-store' })
      .then(function (r) { return r.ok ? r.json() : null; })
      .then(function (a) {
        if (!a) return;
        assetsLogos = a.logos || null;
        soundObjects = {};
        if (a.sounds) {
          ['start', 'warning', 'change'].forEach(function (key) {
            var url = dataUrl(a.sounds[key]);
            if (url) soundObjects[key] = new Audio(url);
          });
        }
        render();
      })
      .catch(function () { });
  }

  function enableAudio() {
    audioEnabled = true;
    document.getElementById('soundHint').hidden = true;
  }
  document.addEventListener('pointerdown', enableAudio);
  document.addEventListener('keydown', enableAudio);

  function playStageSound(stageKey) {
    if (!audioEnabled || isMuted()) return;
    var sound = stageKey === 'play' ? soundObjects.start
              : stageKey === 'warn' ? soundObjects.warning
              : stageKey === 'change' ? soundObjects.change
              : null;
    if (!sound) return;
    try { sound.currentTime = 0; sound.play().catch(function () { }); } catch (e) { }
  }

  function currentRemaining() {
    if (paused || (mode !== 'play' && mode !== 'change')) return anchorRemaining;
    return anchorRemaining - (Date.now() - anchorAt) / 1000;
  }

  function setCountdown(newMode, newRound, seconds, isPaused) {
    mode = newMode; round = newRound; paused = isPaused;
    anchorRemaining = seconds; anchorAt = Date.now();
  }

  // Smooth follower — same philosophy as BCS's BM3 slew: while the payload AGREES with the local state
  // (same mode and round, both running), the wall-clock countdown is the display authority and the
  // payload only a whole-second measurement — re-anchoring on every payload made the digits hop 1-2s
  // back and forth. Within the noise floor: leave the countdown alone. Moderate error: nudge by a
  // capped, invisible step. Large error or any state difference: snap, because skips, +/-30s and
  // wake-from-sleep corrections must apply instantly.
  function syncRunning(newMode, newRound, target) {
    if (mode === newMode && round === newRound && !paused) {
      var err = target - currentRemaining();
      if (Math.abs(err) <= SYNC_NOISE_S) return;
      if (Math.abs(err) <= SYNC_SNAP_S) {
        anchorRemaining += Math.max(-SYNC_SLEW_S, Math.min(SYNC_SLEW_S, err));
        return;
      }
    }
    setCountdown(newMode, newRound, target, false);
  }

  // Rolls the anchored countdown through round transitions using the settings. Wall-clock anchored, so a
  // device that slept simply rolls all the periods that really passed in one go. This is what keeps the
  // page alive while BCS is down.
  function progress() {
    if (paused || (mode !== 'play' && mode !== 'change')) return;
    while (currentRemaining() <= 0) {
      if (!settings) { setCountdown(mode, round, 0, paused); return; }
      if (mode === 'play') {
        mode = 'change';
        anchorRemaining += settings.change * 60;
      } else {
        round += 1;
        if (round > settings.rounds) { setCountdown('ended', round, 0, false); return; }
        mode = 'play';
        anchorRemaining += playSeconds();
      }
    }
  }

  function applyPayload(d) {
    var adjusted = d.seconds - d.elapsedMs / 1000;
    // A running payload whose adjusted remaining time is <= 0 is STALE (the producer died and the page
    // opened later) — still anchor it: progress() rolls the negative remainder forward through as many
    // periods as really passed, reconstructing the current round exactly like a page that stayed open.
    // Without this a freshly opened/refreshed page stuck at 'Waiting for the timer…' forever.
    switch (d.command) {
      case 'SetExternalPlayTime':
        if (d.isPaused) setCountdown('play', d.round, d.seconds, true);
        else syncRunning('play', d.round, adjusted);
        break;
      case 'SetExternalChangeTime':
        if (d.isPaused) setCountdown('change', d.round, d.seconds, true);
        else syncRunning('change', d.round, adjusted);
        break;
      case 'PauseTimer':
        setCountdown(mode === 'waiting' || mode === 'idle' ? 'play' : mode,
                     d.round > 0 ? d.round : round,
                     d.seconds > 0 ? d.seconds : Math.max(0, currentRemaining()),
                     true);
        break;
      case 'StartTimer':
        if (mode === 'waiting' || mode === 'idle') {
          setCountdown('play', d.round > 0 ? d.round : 1,
                       currentRemaining() > 0 ? currentRemaining() : playSeconds(), false);
        } else {
          setCountdown(mode, round, Math.max(0, currentRemaining()), false);
        }
        break;
      case 'StopTimer':
        setCountdown('idle', 1, playSeconds(), false);
        break;
    }
  }

  function poll() {
    fetch('/api/state', { cache: 'no-store' })
      .then(function (r) { return r.ok ? r.json() : null; })
      .then(function (d) {
        if (!d) return;
        // The host was updated since this page loaded: fetch the current page instead of running the
        // old JS against the new API (the page itself is served no-cache, so a reload is enough).
        if (typeof d.pageVersion === 'number' && d.pageVersion !== PAGE_VERSION) {
          location.reload();
          return;
        }
        if (d.settings) settings = d.settings;
        if (d.theme) theme = d.theme;
        if (typeof d.assetsVersion === 'number') loadAssets(d.assetsVersion);
        if (!d.command) { render(); return; }
        if (d.storedTicks !== lastStoredTicks) {
          lastStoredTicks = d.storedTicks;
          applyPayload(d);
        } else if (!d.isPaused && (d.command === 'SetExternalPlayTime' || d.command === 'SetExternalChangeTime')) {
          // Unchanged payload, but the server recomputes elapsedMs on every request — it is an absolute
          // clock. Resync whenever the local anchored countdown disagrees (device woke from sleep, browser
          // froze the page, missed transitions); a rolled-over payload (expected <= 0) is left to the
          // wall-clock progression, which handles it exactly.
          var expected = d.seconds - d.elapsedMs / 1000;
          var expectedMode = d.command === 'SetExternalPlayTime' ? 'play' : 'change';
          if (expected > 0 &&
              (mode !== expectedMode || round !== d.round || Math.abs(expected - currentRemaining()) > 2))
            applyPayload(d);
        }
        render();
      })
      .catch(function () { /* host briefly unreachable: keep counting locally */ });
  }

  function fmt(t) {
    t = Math.max(0, Math.ceil(t));
    var totalMinutes = Math.floor(t / 60);
    if (totalMinutes >= 60) {
      var h = Math.floor(totalMinutes / 60);
      return h + ':' + String(totalMinutes % 60).padStart(2, '0');
    }
    return String(totalMinutes).padStart(2, '0') + ':' + String(t % 60).padStart(2, '0');
  }

  function render() {
    var r = Math.max(0, currentRemaining());
    var bg, fg, message = '', roundText = '', stageKey;
    if (mode === 'waiting') {
      stageKey = 'waiting';
      bg = th('playBg'); fg = th('playFg');
      message = th('waitingText');
    } else if (mode === 'ended') {
      stageKey = 'end';
      bg = th('changeBg'); fg = th('changeFg');
      message = th('endText');
    } else if (mode === 'change') {
      stageKey = 'change';
      bg = th('changeBg'); fg = th('changeFg');
      message = (settings && round >= settings.rounds)
        ? th('endText')
        : String(th('changeTextForRound')).replace('{0}', round + 1);
    } else {
      var warnSeconds = settings ? settings.warning * 60 : 0;
      var inWarning = mode === 'play' && r > 0 && r <= warnSeconds;
      stageKey = mode === 'idle' ? 'idle' : (inWarning ? 'warn' : 'play');
      bg = inWarning ? th('warnBg') : th('playBg');
      fg = inWarning ? th('warnFg') : th('playFg');
      // The display's exact format: localized label + number (e.g. 'Ronde 3'), no total.
      if (round > 0)
        roundText = th('roundLabel') + ' ' + round;
    }
    document.body.style.backgroundColor = bg;
    document.body.style.color = fg;
    document.getElementById('title').textContent = (theme && theme.title) || (settings && settings.title) || '';
    document.getElementById('round').textContent = roundText + (paused ? ' ⏸' : '');
    // One fixed-width span per character (see the #digits span CSS); rebuilt only when the text
    // actually changes so the 250ms render loop does not churn the DOM.
    var digitsEl = document.getElementById('digits');
    var digitsText = mode === 'waiting' ? '--:--' : fmt(r);
    if (digitsEl.getAttribute('data-text') !== digitsText) {
      digitsEl.setAttribute('data-text', digitsText);
      var digitsHtml = '';
      for (var i = 0; i < digitsText.length; i++)
        digitsHtml += '<span' + (digitsText[i] === ':' ? ' class=sep' : '') + '>' + digitsText[i] + '</span>';
      digitsEl.innerHTML = digitsHtml;
    }
    document.getElementById('message').textContent = message;

    // The recoloured stage logo, exactly as on the display: warning and change periods have their own.
    var logoAsset = null;
    if (assetsLogos) {
      logoAsset = (stageKey === 'change' || stageKey === 'end') ? assetsLogos.change
                : stageKey === 'warn' ? assetsLogos.warn
                : assetsLogos.play;
    }
    var logo = document.getElementById('logo');
    var logoUrl = dataUrl(logoAsset);
    if (logoUrl !== currentLogoUrl) {
      currentLogoUrl = logoUrl;
      if (logoUrl) { logo.src = logoUrl; logo.hidden = false; } else { logo.hidden = true; }
    }

    // Threshold sounds on stage transitions (never on the very first paint), gated by the user-gesture
    // requirement browsers impose and by the timer's own mute flag.
    if (lastStageKey !== null && stageKey !== lastStageKey &&
        (stageKey === 'play' || stageKey === 'warn' || stageKey === 'change'))
      playStageSound(stageKey);
    lastStageKey = stageKey;

    var hint = document.getElementById('soundHint');
    // Texts that arrive with the theme: written only when they actually change, like the digits above.
    var hintText = '🔈 ' + th('soundHint');
    if (hint.textContent !== hintText) hint.textContent = hintText;
    hint.hidden = audioEnabled || isMuted() ||
      !(soundObjects.start || soundObjects.warning || soundObjects.change);
    var pageTitle = (theme && theme.title) || th('pageTitle');
    if (document.title !== pageTitle) document.title = pageTitle;
  }

  // A woken/unfrozen page resyncs immediately instead of waiting out the poll interval.
  document.addEventListener('visibilitychange', function () {
    if (!document.hidden) poll();
  });

  setInterval(poll, POLL_MS);
  setInterval(function () { progress(); render(); }, 250);
  poll();
  render();
})();
</script>
</body>
</html>

""";

        /// <summary>
        /// Evaluated once at type initialization. PageHtml must keep the __PAGE_VERSION__ token,
        /// and PageVersion must stay an integer so the substituted literal passes the script's
        /// typeof number check and strict comparison.
        /// </summary>
        private static readonly string ResolvedPageHtml = PageHtml.Replace("__PAGE_VERSION__", PageVersion.ToString());
    }
}
