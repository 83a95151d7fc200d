using System;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>A call for the tournament director from a table.</summary>
public partial class TDCallModel
{
    public TDCallModel(string sectionLetterId, int tableNumberId, int roundId)
    {
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        TimeStamp = DateTime.Now;
    }

    public TDCallModel(CallTDEventQueueItem item) : this(item.SectionLetters, item.TableNumber, item.RoundNumber)
    {
        Status = item.TDCallStatus;
        TimeStamp = item.TimeStamp;
    }

    public TDCallModel(TdCallDTO dto) : this(dto.SectionLetters, dto.TableNumber, dto.RoundNumber)
    {
        Status = (TDCallStatus)dto.Status;
        TimeStamp = DateTime.Today.AddHours(dto.Hour).AddMinutes(dto.Minute);
    }

    public int Id { get; set; }
    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public TDCallStatus Status { get; set; }
    public DateTime TimeStamp { get; set; }
    /// <summary>TimeStamp in unix seconds.</summary>
    public long Timestamp => new DateTimeOffset(TimeStamp).ToUnixTimeSeconds();
}
