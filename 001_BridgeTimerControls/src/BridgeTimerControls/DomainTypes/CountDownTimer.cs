namespace BridgeTimerControls.DomainTypes;

/// <summary>
/// Counts a session down round by round: the playing time of a round, then the change time, then
/// the next round, until the last round has been played (0 rounds: play goes on without end).
/// </summary>
public class CountDownTimer
{
    /// <summary>Not used yet; stopped at the start of the first round; counting; paused; the last round is over.</summary>
    public enum State { LidClosed, Ready, Running, Paused, Done }

    /// <summary>
    /// The stage of the playing time: started; one minute before the warning (the TD is reminded,
    /// silently); the warning moment; play time over (change time, or the end).
    /// </summary>
    public enum ThresholdReached { None, RoundStarted, ThirdMinuteSilentRemindTD, SecondMinuteWarning, TimeExpiredSoundAlarm }

    int NumberOfRounds, PlaySeconds, WarningSeconds, ChangeSeconds;

    public CountDownTimer(int numberOfRounds, int playSeconds, int warningSeconds, int changeSeconds)
        => Configure(numberOfRounds, playSeconds, warningSeconds, changeSeconds);

    public State RunningState { get; private set; }
    public int CurrentRound { get; private set; } = 1;
    public double RemainingSeconds { get; private set; }
    public bool IsInChangeTime { get; private set; }
    public ThresholdReached Stage { get; private set; }

    /// <summary>A round's own change time in seconds, where it has one; other rounds take the change time of all.</summary>
    public Func<int, int?> CustomChangeSeconds { get; set; } = _ => null;

    /// <summary>Raised when a new stage is reached.</summary>
    public event EventHandler<ThresholdReached>? ThresholdPassed;
    public event EventHandler<(State Current, State Previous)>? StateChanged;

    /// <summary>Takes new durations; a timer that has not started shows the new playing time.</summary>
    public void Configure(int numberOfRounds, int playSeconds, int warningSeconds, int changeSeconds)
    {
        (NumberOfRounds, PlaySeconds, WarningSeconds, ChangeSeconds) = (numberOfRounds, playSeconds, warningSeconds, changeSeconds);
        if (RunningState is State.LidClosed or State.Ready)
            RemainingSeconds = PlaySeconds;
    }

    public void Start()
    {
        if (RunningState is State.Running or State.Done)
            return;
        SetState(State.Running);
        UpdateStage();
    }

    public void Pause()
    {
        if (RunningState == State.Running)
            SetState(State.Paused);
    }

    /// <summary>Back to the start of the first round.</summary>
    public void Stop()
    {
        (CurrentRound, IsInChangeTime, RemainingSeconds, Stage) = (1, false, PlaySeconds, ThresholdReached.None);
        SetState(State.Ready);
    }

    /// <summary>Takes a state from outside (server, remote host): round, time left, play or change time.</summary>
    public void Set(int round, double remainingSeconds, bool inChangeTime, bool paused)
    {
        (CurrentRound, RemainingSeconds, IsInChangeTime) = (Math.Max(1, round), remainingSeconds, inChangeTime);
        SetState(paused ? State.Paused : State.Running);
        UpdateStage();
    }

    /// <summary>Adds (or with a negative value takes off) time of the current period.</summary>
    public void Adjust(double seconds)
    {
        RemainingSeconds = Math.Max(0, RemainingSeconds + seconds);
        if (RunningState == State.Running)
            Tick(0);
    }

    public void SkipToNextRound()
    {
        if (RunningState is not (State.Running or State.Paused))
            return;
        if (NumberOfRounds > 0 && CurrentRound >= NumberOfRounds)
        {
            Finish();
            return;
        }
        RemainingSeconds = 0;
        Advance();
        UpdateStage();
    }

    /// <summary>Counts <paramref name="seconds"/> off a running timer, rolling through rounds.</summary>
    public void Tick(double seconds)
    {
        if (RunningState != State.Running)
            return;
        RemainingSeconds -= seconds;
        while (RemainingSeconds <= 0 && RunningState == State.Running)
        {
            if (NumberOfRounds > 0 && CurrentRound >= NumberOfRounds)
            {
                Finish();
                return;
            }
            int changeSeconds = CustomChangeSeconds(CurrentRound) ?? ChangeSeconds;
            if (!IsInChangeTime && changeSeconds > 0)
            {
                SetStage(ThresholdReached.TimeExpiredSoundAlarm);
                IsInChangeTime = true;
                RemainingSeconds += changeSeconds;
            }
            else
                Advance();
        }
        UpdateStage();
    }

    void Finish()
    {
        RemainingSeconds = 0;
        SetStage(ThresholdReached.TimeExpiredSoundAlarm);
        SetState(State.Done);
    }

    void Advance()
    {
        CurrentRound++;
        IsInChangeTime = false;
        RemainingSeconds += PlaySeconds;
        Stage = ThresholdReached.None;
    }

    void UpdateStage()
    {
        if (RunningState is State.LidClosed or State.Ready)
            return;
        SetStage(IsInChangeTime || RemainingSeconds <= 0 ? ThresholdReached.TimeExpiredSoundAlarm
            : RemainingSeconds <= WarningSeconds ? ThresholdReached.SecondMinuteWarning
            : RemainingSeconds <= WarningSeconds + 60 ? ThresholdReached.ThirdMinuteSilentRemindTD
            : ThresholdReached.RoundStarted);
    }

    void SetStage(ThresholdReached stage)
    {
        if (Stage == stage)
            return;
        Stage = stage;
        ThresholdPassed?.Invoke(this, stage);
    }

    void SetState(State state)
    {
        var previous = RunningState;
        RunningState = state;
        if (previous != state)
            StateChanged?.Invoke(this, (state, previous));
    }
}
