/*
 * Plain data classes for a response envelope that carries a code, a message, an error class name
 * and a payload of category and config lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WinApp.View.UpdateTemplate
{
    /// <summary>
    /// 构造模板数据
    /// </summary>
    public class TemplateData
    {
        private int _code;
        private string _msg;
        private Data _data;
        private string _errorClazzName;

        public int Code { get=>_code; set=>_code= value;}
        public string Msg { get=>_msg; set=>_msg= value;}
        public Data Data { get=>_data; set=>_data= value;}
        public string ErrorClazzName { get=>_errorClazzName; set=>_errorClazzName= value;}
    }

    /// <summary>
    /// 商品数据
    /// </summary>
    public class Data
    {
        //商品数据
        private List<CategoriesItem> _categories;
        
        /// <summary>
        /// List fields start as null, so an unset payload leaves Categories and Configs null rather
        /// than empty.
        /// </summary>
        private List<ConfigsItem> _configs;
        public List<CategoriesItem> Categories { get => _categories; set => _categories = value; }
        public List<ConfigsItem> Configs { get => _configs; set => _configs = value; }
    }
}
