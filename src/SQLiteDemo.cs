/*
 * Unity component that, on Start, opens database.db and creates table1 and student with the same
 * four columns if they are missing. It then inserts four student rows and closes the connection.
 */
using UnityEngine;
using System.Security.Cryptography;
using Mono.Data.Sqlite;

public class SQLiteDemo : MonoBehaviour
{
    SQLiteHelper sql;

    void Start()
    {
        //实例化SQLiteHelper类,创建数据库database.db
        sql = new SQLiteHelper("database.db");
        
		//创建单个表示例,ID主键不能为空
        if (!sql.TableNameIsExit("table1"))
        {
            sql.CreateTable("table1", new string[] { "ID", "Name", "Age", "Email" }, new string[] { "INTEGER", "TEXT", "INTEGER", "TEXT" });
        }
        
		//创建含两个表的数据库
        if (!sql.TableNameIsExit("student"))
        {
            sql.CreateTable("student", new string[] { "ID", "Name", "Age", "Email" }, new string[] { "INTEGER", "TEXT", "INTEGER", "TEXT" });
        }
        
        //插入学生数据
        sql.InsertValues("student", new string[] { "'1'", "'student张三'", "'22'", "'student1@mail.example'" });
        sql.InsertValues("student", new string[] { "'2'", "'student李四'", "'25'", "'student2@mail.example'" });
        sql.InsertValues("student", new string[] { "'3'", "'student3'", "'25'", "'student2@mail.example'" });
        sql.InsertValues("student", new string[] { "'4'", "'student4'", "'25'", "'student2@mail.example'" });

        //关闭数据库
        sql.CloseConnection();
    }
}
