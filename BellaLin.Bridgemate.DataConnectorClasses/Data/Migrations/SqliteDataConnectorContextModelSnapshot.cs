using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace BellaLin.Bridgemate.DataConnectorClasses.Data.Migrations;

[DbContext(typeof(SqliteDataConnectorContext))]
public class SqliteDataConnectorContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

        modelBuilder.Entity("BellaLin.Bridgemate.DataConnectorClasses.Data.DataItem", b =>
        {
            b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
            b.Property<bool>("Accepted").HasColumnType("INTEGER");
            b.Property<DateTime>("Created").HasColumnType("TEXT");
            b.Property<int>("DataType").HasColumnType("INTEGER");
            b.Property<string>("SectionLetters").HasColumnType("TEXT");
            b.Property<string>("SerializedData").IsRequired().HasColumnType("TEXT");
            b.Property<string>("SessionGuid").HasColumnType("TEXT");
            b.Property<bool>("ToBcs").HasColumnType("INTEGER");
            b.HasKey("Id");
            b.HasIndex("ToBcs", "DataType", "SessionGuid");
            b.ToTable("DataItems");
        });
    }
}
