/*
 * Adds shared parameters from a fixed shared parameter file to a document and binds them as
 * instance parameters to one built-in category. InsertSharedParameter checks its input, opens the
 * file through SharedParametersFile, finds or creates the named group, and then, for each
 * name/type pair, finds or creates the definition. It asks CreateInstanceBinding for a binding
 * whose category set merges any existing instance binding's categories with the target category. A
 * null binding means the parameter is skipped. Revit only allows document changes inside an open
 * transaction, so callers must have one running.
 */
using System;
using Autodesk.Revit;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using Assist;

namespace Assist
{
    public class SharedParameter
    {
        public static bool InsertSharedParameter(Document doc, BuiltInCategory ost, string groupName, 
            Dictionary<string, ParameterType> Parameters, bool visible)
        {

            try
            {
                //判断基础数据有效性
                if (doc == null || string.IsNullOrEmpty(groupName) || Parameters.Count <= 0)
                {
                    return false;
                }
                //打开共享参数文件
                DefinitionFile SPF = SharedParametersFile(doc);
                if (SPF == null)
                {
                    return false;
                }
                if (SPF.Groups == null)
                {
                    return false;
                }

                //获取参数组
                DefinitionGroup group = SPF.Groups.get_Item(groupName);
                // The group is looked up by name, and a missing group is created in the shared
                // parameter file itself, not only in the document.
                if (group == null)
                {
                    //没有找到就创建
                    group = SPF.Groups.Create(groupName);
                }
                //循环添加参数到模板中
                foreach (var item in Parameters)
                {
                    Definition key = group.Definitions.get_Item(item.Key);
                    // Only names not yet in the group get a new definition, built from the
                    // dictionary's type and the visible flag. An existing definition is reused as
                    // is, whatever type was requested.
                    if (key == null)
                    {
                        key = WelviVio.Revit.UnifiedModified.GetDefinition(group, item.Key, item.Value, visible);
                    }
                    InstanceBinding bind = CreateInstanceBinding(doc, key, ost);
                    if (bind != null)
                    {
                        // ReInsert replaces the current binding so that the merged category set
                        // takes effect. Insert is used only for a parameter that has no binding
                        // yet.
                        if (doc.ParameterBindings.Contains(key))
                        {
                            doc.ParameterBindings.ReInsert(key, bind);//使用ReInsert
                        }
                        else
                        {
                            doc.ParameterBindings.Insert(key, bind);//使用Insert,已经存在的返回false
                        }
                    }
                }
                // Returns true even when some parameters were skipped because
                // CreateInstanceBinding returned null.
                return true;
            }
            catch (Exception e)
            {
                throw (e);
            }

        }

        //返回一个应用程序下的共享参数文件的DefinitionFile类型对象
        private static DefinitionFile SharedParametersFile(Document doc)
        {
            //指定路径
            doc.Application.SharedParametersFilename = AssistFunc.GetAppRootPath() + "\\Data\\WelviVio Shared Parameters_CN.txt";
            //打开共享参数文件
            DefinitionFile sparamfile =doc.Application.OpenSharedParameterFile();
            return sparamfile;

        }

        //实现实例参数绑定的规则
        private static InstanceBinding CreateInstanceBinding(Document doc, Definition key, BuiltInCategory ost)
        {

            // Returns null when there is nothing to bind: a null input, a category the document
            // lacks, a key already bound as a type binding, or a key whose instance binding
            // already includes the category.
            if (doc == null || key == null)
            {
                return null;
            }
            Category category = doc.Settings.Categories.get_Item(ost);
            if (category == null)
            {
                return null;
            }

            CategorySet catset = doc.Application.Create.NewCategorySet();
            BindingMap bm = doc.ParameterBindings;
            if (bm.Contains(key))
            {
                ElementBinding ele = bm.get_Item(key) as ElementBinding;
                if (ele.GetType() != typeof(InstanceBinding))
                {
                    return null;
                }
                if (ele.Categories.Contains(category))
                {
                    return null;
                }
                // Existing categories are copied first so the rebinding keeps them. For example, a
                // key bound to Walls and requested for Doors yields the set {Walls, Doors}.
                foreach (var item in ele.Categories)
                {
                    catset.Insert((Category)item);
                }
            }
            catset.Insert(category);
            //创建的Binding是实例类型的，即GUI中的创建参数时的“参数类型”下的“实例参数“
            InstanceBinding kb = doc.Application.Create.NewInstanceBinding(catset);
            return kb;
        }


    }

}
