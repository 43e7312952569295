// Makes the local database Data.mdb (Access 2000, which Jet 4.0 opens) from Accounting.sql: each
// CREATE TABLE becomes a table with the same columns, then the script's INSERT INTO rows are added.
// Needs Jackcess with commons-lang3 and commons-logging on the class path; see README.md.
//
//   java -cp jackcess.jar MakeDataMdb.java Accounting.sql ../Data/Data.mdb

import com.healthmarketscience.jackcess.*;
import java.io.File;
import java.math.BigDecimal;
import java.nio.charset.StandardCharsets;
import java.nio.file.Files;
import java.time.LocalDateTime;
import java.time.temporal.ChronoUnit;
import java.util.*;
import java.util.regex.Matcher;
import java.util.regex.Pattern;

public class MakeDataMdb {
    static final Pattern CREATE_TABLE = Pattern.compile("CREATE TABLE dbo\\.(\\w+) \\((.*?)\\n\\);", Pattern.DOTALL);
    static final Pattern COLUMN = Pattern.compile("^\\s*(\\w+) (\\w+(?:\\([\\w,]+\\))?)( IDENTITY)?", Pattern.MULTILINE);
    static final Pattern INSERT = Pattern.compile("INSERT INTO dbo\\.(\\w+) \\(([^)]*)\\) VALUES(.*?);", Pattern.DOTALL);
    static final Pattern VALUE = Pattern.compile("N'((?:[^']|'')*)'|GETDATE\\(\\)|-?[\\d.]+|[()]");

    public static void main(String[] args) throws Exception {
        String script = new String(Files.readAllBytes(new File(args[0]).toPath()), StandardCharsets.UTF_8);
        File mdb = new File(args[1]);
        mdb.getAbsoluteFile().getParentFile().mkdirs();
        Files.deleteIfExists(mdb.toPath());
        LocalDateTime now = LocalDateTime.now().truncatedTo(ChronoUnit.SECONDS);

        try (Database db = DatabaseBuilder.create(Database.FileFormat.V2000, mdb)) {
            Matcher t = CREATE_TABLE.matcher(script);
            while (t.find()) {
                TableBuilder table = new TableBuilder(t.group(1));
                Matcher c = COLUMN.matcher(t.group(2));
                while (c.find()) {
                    ColumnBuilder column = new ColumnBuilder(c.group(1), dataType(c.group(2)));
                    if (c.group(3) != null) {
                        column.setAutoNumber(true);
                        table.setPrimaryKey(c.group(1));
                    }
                    if (c.group(2).equals("nvarchar(255)")) column.setLengthInUnits(255);
                    table.addColumn(column);
                }
                table.toTable(db);
            }

            Matcher i = INSERT.matcher(script);
            while (i.find()) {
                Table table = db.getTable(i.group(1));
                String[] names = i.group(2).split(",\\s*");
                Map<String, Object> row = null;
                Matcher v = VALUE.matcher(i.group(3));
                while (v.find()) {
                    String token = v.group();
                    if (token.equals("(")) row = new HashMap<>();
                    else if (token.equals(")")) table.addRowFromMap(row);
                    else {
                        String name = names[row.size()];
                        DataType type = table.getColumn(name).getType();
                        row.put(name, token.startsWith("GETDATE") ? now
                                : v.group(1) != null ? v.group(1).replace("''", "'")
                                : type == DataType.BOOLEAN ? (Object) !token.equals("0")
                                : type == DataType.MONEY ? (Object) new BigDecimal(token)
                                : (Object) Integer.valueOf(token));
                    }
                }
            }
        }

        try (Database db = DatabaseBuilder.open(mdb)) {
            for (String name : db.getTableNames())
                System.out.println(name + ": " + db.getTable(name).getRowCount() + " rows");
        }
    }

    static DataType dataType(String sqlType) {
        switch (sqlType) {
            case "int": return DataType.LONG;
            case "decimal(18,2)": return DataType.MONEY;
            case "datetime": return DataType.SHORT_DATE_TIME;
            case "bit": return DataType.BOOLEAN;
            case "nvarchar(255)": return DataType.TEXT;
            case "nvarchar(max)": return DataType.MEMO;
            default: throw new IllegalArgumentException("no Access type for " + sqlType);
        }
    }
}
