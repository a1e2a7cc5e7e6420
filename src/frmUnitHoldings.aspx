<%@ Page Language="C#" Inherits="FT.BasePage" %>
<!DOCTYPE html>
<html><head><title>Unit Holdings</title></head><body><h2>Unit Holdings</h2></body></html>
