/*
 * Reads fixed item tables from binary files under StreamingAssets, and saves and loads player data
 * with BinaryFormatter under persistentDataPath. The singleton's constructor calls InitData, which
 * loads the weapon, equipment and consumables tables into tableDic, keyed by container type name.
 * GetTable then returns a table by that type. Save writes any serializable object. Load creates
 * and saves a default object when the file is missing; otherwise it deserializes through
 * SaveDataBinder, which limits the types that may be restored.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Reflection;
using UnityEngine;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
/// 二进制数据管理器
/// </summary>
public class BinaryDataMgr
{
    //表格二进制文件存储的文件夹路径
    public static string DATA_BINARY_PATH = Application.streamingAssetsPath + "/Binary/";

    //数据存储路径
    //路径Windows - C:/Users/User/AppData/LocalLow/CompanyName/ProductName/
    //安卓路径 - Application.persistentDataPath
    //苹果路径 - Application.dataPath + "/Save";
    private static string SAVE_PATH = Application.persistentDataPath + "/Data/";

    //用一个对象来存储表相关的所有数据
    //string - 表名 - 方便查找
    //object - 真正的表数据
    private Dictionary<string, object> tableDic = new Dictionary<string, object>();


    //单例
    private static BinaryDataMgr instance = new BinaryDataMgr();

    public static BinaryDataMgr Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Static field initializers run in textual order, and the instance is declared after both path
    /// fields, so InitData already sees the paths set.
    /// </summary>
    private BinaryDataMgr()
    {
        InitData();
    }

    //加载表数据文件
    public void InitData()
    {
        Debug.Log(SAVE_PATH);
        LoadTable<WeaponItemContainer, WeaponItem>();
        LoadTable<EquipItemContainer, EquipItem>();
        LoadTable<ConsumablesItemContainer, ConsumablesItem>();
    }

    /// <summary>
    /// 为了读取不同表 自动生成的 表数据
    /// </summary>
    /// <typeparam name="T">存储数据的容器类</typeparam>
    /// <typeparam name="K">容器中存储的数据类</typeparam>
    public void LoadTable<T, K>()
    {
        // Each table file is named after K with ".qi" appended. It holds an int32 row count, an
        // int32 key-name length, and the UTF-8 key name, followed by the rows.
        using (FileStream fs = File.Open(DATA_BINARY_PATH + typeof(K).Name + ".qi", FileMode.Open, FileAccess.Read))
        {
            //一次性读完二进制文件存储到 字节数组中
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            //关闭数据流
            fs.Close();

            //起始位置
            int index = 0;
            //读取 单独一张表的 总行数
            int count = BitConverter.ToInt32(bytes, index);
            //字节位置后移
            index += 4;

            //读取 主键key的名字
            int keyNameLength = BitConverter.ToInt32(bytes, index);
            index += 4;
            //根据 长度开始读取这么长的字节数 转为 字符串
            string keyName = Encoding.UTF8.GetString(bytes, index, keyNameLength);
            index += keyNameLength;

            //用一个 容器对象 来承载 数据表 表的内容
            //为了后面 让容器自动去添加数据对象
            Type containerType = typeof(T);
            // Container T must expose a public field named dataDic holding a dictionary with an
            // Add(key, value) method.
            object container = Activator.CreateInstance(containerType);

            //读取 一行一行 的数据
            //得到数据对象的类型
            Type type = typeof(K);
            //成员申明数组 类型 用于在读取一行一行时，设置它的成员
            FieldInfo[] infoArray = type.GetFields();

            //遍历所有行
            for (int i = 0; i < count; ++i)
            {
                //每读取一行 就用一个数据对象存储这一行的数据
                object dataObject = Activator.CreateInstance(type);
                //先遍历 声明的数组 填充数据 从复位后的 变量类中 读取真实的数据 赋值给 声明的数组对应的变量
                foreach (FieldInfo field in infoArray)
                {
                    if (field.FieldType == typeof(int))
                    {
                        //把一个int值设置到 field记录的成员族依赖的object对象身上
                        //用二进制数据填充类对象
                        field.SetValue(dataObject, BitConverter.ToInt32(bytes, index));
                        //这个int跳四个位置
                        index += 4;
                    }
                    else if (field.FieldType == typeof(float))
                    {
                        field.SetValue(dataObject, BitConverter.ToSingle(bytes, index));
                        index += 4;
                    }
                    else if (field.FieldType == typeof(bool))
                    {
                        field.SetValue(dataObject, BitConverter.ToBoolean(bytes, index));
                        index += 1;
                    }
                    else if (field.FieldType == typeof(string))
                    {
                        //读取字符长度
                        int length = BitConverter.ToInt32(bytes, index);
                        index += 4;
                        field.SetValue(dataObject, Encoding.UTF8.GetString(bytes, index, length));
                        index += length;
                    }
                }

                //数据类对象读完一行数据后 存储进行来
                object dicObject = containerType.GetField("dataDic").GetValue(container);
                //通过反射 调用 字典对象身上的 Add方法
                //调用 表中的dataDic 身上的 add方法 去添加 对应的变量类
                //dataObject有了数据得变量
                //通过反射调用对自定义对象的自定义主键 并存储到字典
                MethodInfo mInfo = dicObject.GetType().GetMethod("Add");
                //通过反射 获取对象中，主键字段名keyName的字段  第一个object是对谁的字段  第二个是对应的值
                object key = typeof(K).GetField(keyName).GetValue(dataObject);
                mInfo.Invoke(dicObject, new object[] { key, dataObject });
            }
            //把表中种类名和得到的容器读取的对象存入字典
            tableDic.Add(typeof(T).Name, container);

            fs.Close();
        }
    }
    /// <summary>
    /// 读表
    /// </summary>
    public T GetTable<T>() where T : class
    {
        string tableName = typeof(T).Name;
        // Returns null for a table that was never loaded, or when the stored object is not a T.
        if (tableDic.ContainsKey(tableName))
        {
            return tableDic[tableName] as T;
        }

        return null;
    }


    /// <summary>
    /// 存储数据 将obj存入
    /// </summary>
    public void Save<T>(string path, T obj)
    {
        //存储的文件夹路径不存在，创建它
        if (!Directory.Exists(SAVE_PATH))
        {
            Directory.CreateDirectory(SAVE_PATH);
        }

        //这里的缺点时 我们没有办法知道项目中有哪些数据
        //生成一个文件 存储 数据 的信息
        using (FileStream fs = File.Open(SAVE_PATH  + path + ".qi", FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fs, obj);
            fs.Flush();
            fs.Dispose();
        }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T Load<T>(string path) where T : class , new()
    {
        //如果指定路径 不存在 默认返回一个new的对象
        if (!File.Exists(SAVE_PATH  + path + ".qi"))
        {
            T obj = new T();
            Save(path, obj);
            return obj;
        }

        //将文件二进制 转换为内存中的 类对象
        using (FileStream fs = File.Open(SAVE_PATH  + path + ".qi", FileMode.OpenOrCreate, FileAccess.Read))
        {
            //序列化 的相反操作 反序列化
            BinaryFormatter bf = new BinaryFormatter();
            //只允许还原存档中会出现的类型
            bf.Binder = new SaveDataBinder();
            T obj = bf.Deserialize(fs) as T;
            fs.Dispose();
            return obj;
        }
    }

    /// <summary>
    /// 限制反序列化可还原的类型
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type by its assembly-qualified name; a type that cannot be found comes
            // back null and is rejected.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are checked by their element type, and generics by every type argument and
            // then by their definition. For example, List<PlayerWeaponInfo> passes because
            // PlayerWeaponInfo is in this assembly and List<> is in System.Collections.Generic.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            // Any type from the same assembly as BinaryDataMgr is allowed.
            if (type.Assembly == typeof(BinaryDataMgr).Assembly)
            {
                return true;
            }
            return type.Namespace == "System.Collections.Generic";
        }
    }
}
