using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BellaLin.Bridgemate.DataConnectorClasses.Data.Migrations;

[DbContext(typeof(SqliteDataConnectorContext))]
[Migration("20250622141809_InitialSetup")]
public class InitialSetup : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
            name: "DataItems",
            columns: table => new
            {
                Id = table.Column<int>(type: "INTEGER", nullable: false).Annotation("Sqlite:Autoincrement", true),
                ToBcs = table.Column<bool>(type: "INTEGER", nullable: false),
                DataType = table.Column<int>(type: "INTEGER", nullable: false),
                SessionGuid = table.Column<string>(type: "TEXT", nullable: true),
                SectionLetters = table.Column<string>(type: "TEXT", nullable: true),
                SerializedData = table.Column<string>(type: "TEXT", nullable: false),
                Accepted = table.Column<bool>(type: "INTEGER", nullable: false),
                Created = table.Column<DateTime>(type: "TEXT", nullable: false)
            },
            constraints: table => table.PrimaryKey("PK_DataItems", x => x.Id));

        migrationBuilder.CreateIndex(
            name: "IX_DataItems_ToBcs_DataType_SessionGuid",
            table: "DataItems",
            columns: new[] { "ToBcs", "DataType", "SessionGuid" });
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(name: "DataItems");
    }
}
